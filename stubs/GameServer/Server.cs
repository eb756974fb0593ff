// Stand-in for the game server: the HttpListener front (routing, ban check, JSON replies, request log).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// Listens on <see cref="ServerOptions.Urls"/> and answers every request with HTTP 200 and a JSON object.
    /// Requests are handled one after another on a background thread.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly ServerOptions _options;
        private readonly GameWorld _world;
        private readonly Dictionary<string, Func<NameValueCollection, JsonObject>> _routes;
        private readonly object _gate = new object();
        private HttpListener _listener;
        private Thread _thread;
        private string _basePath;

        /// <summary>Creates the server and its world (loads the tile data, seeds uid 1).</summary>
        public Server(ServerOptions options)
        {
            _options = options ?? new ServerOptions();
            _world = new GameWorld(_options);
            // 路径相对于基础地址，对应客户端的 URL_*
            _routes = new Dictionary<string, Func<NameValueCollection, JsonObject>>
            {
                ["version"] = _world.Version,
                ["user/token"] = _world.Authon,
                ["user/info"] = _world.UserInfo,
                ["map/init"] = _world.InitTmxInfo,
                ["build/buy"] = _world.BuyBuilding,
                ["build/shop"] = _world.BuildShop,
                ["build/sale"] = _world.SaleBuild,
                ["build/complete"] = _world.CompleteBuild,
                ["build/upgrade"] = _world.UpgradeBuild,
                ["build/move"] = _world.MoveBuild,
                ["build/detail"] = _world.BuildDetail,
                ["build/produce"] = _world.ReceiveProduce,
                ["map/unlock_config"] = _world.UnlockConfig,
                ["map/unlock"] = _world.UnlockMap,
                ["guide/step"] = _world.NewStep,
                ["guide/info"] = _world.NewStepInfo,
                ["bag/list"] = _world.MyBag,
                ["bag/put"] = _world.PutBagBuild,
            };
        }

        /// <summary>Starts listening on a background thread and returns immediately.</summary>
        public void Start()
        {
            _basePath = new Uri(_options.Urls).AbsolutePath;
            _listener = new HttpListener();
            _listener.Prefixes.Add(_options.Urls);
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
            _thread.Start(_listener);
        }

        /// <summary>Stops listening and waits for the loop to end.</summary>
        public void Stop()
        {
            HttpListener listener = _listener;
            _listener = null;
            if (listener == null)
            {
                return;
            }
            listener.Close();
            _thread.Join(2000);
        }

        /// <summary>Same as <see cref="Stop"/>.</summary>
        public void Dispose()
        {
            Stop();
        }

        private void Loop(object state)
        {
            HttpListener listener = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop() 关闭了监听
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    // 连接已断开等，继续服务下一个请求
                    _options.Log.WriteLine("request failed: " + e.Message);
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            path = path.StartsWith(_basePath, StringComparison.Ordinal) ? path.Substring(_basePath.Length) : path;
            path = path.Trim('/');
            NameValueCollection form = ReadForm(request);

            JsonObject reply;
            lock (_gate)
            {
                reply = Answer(path, form);
            }

            string who = form["uid"] != null ? " uid=" + form["uid"] : form["mobile"] != null ? " mobile=" + form["mobile"] : "";
            _options.Log.WriteLine(request.HttpMethod + " /" + path + who + " -> " + reply["status"]);

            byte[] body = Encoding.UTF8.GetBytes(Reply.Serialize(reply));
            HttpListenerResponse response = context.Response;
            response.StatusCode = 200;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private JsonObject Answer(string path, NameValueCollection form)
        {
            if (!_routes.TryGetValue(path, out Func<NameValueCollection, JsonObject> route))
            {
                return Reply.Fail("未知接口");
            }
            if (_world.IsBanned(form))
            {
                return Reply.Banned();
            }
            try
            {
                return route(form);
            }
            catch (RefusalException e)
            {
                return Reply.Fail(e.Message);
            }
            catch (Exception e)
            {
                _options.Log.WriteLine("error in /" + path + ": " + e);
                return Reply.Fail("服务器内部错误");
            }
        }

        /// <summary>Query string and url-encoded body merged (timestamp and sign are simply ignored).</summary>
        private static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            NameValueCollection form = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                }
            }
            return form;
        }
    }
}
