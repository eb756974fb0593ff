/*
 * Starts the fake game server on a free local port, then launches the built game as a separate
 * dotnet process for each Play call. Device commands go in on standard input and standard output
 * comes back as text. The server lives as long as the GameRun, so several Play calls in one test
 * share its state. Settings and the server address reach the game as environment variables.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using GameServer;

namespace Game.Tests
{
    /// <summary>
    /// 运行游戏：游戏服务器替身在本进程内启动，游戏从启动程序开始，设备命令逐行写入标准输入
    /// </summary>
    internal sealed class GameRun : IDisposable
    {
        private readonly Server _server;

        public GameRun(params int[] banUids)
        {
            Url = $"http://localhost:{FreePort()}/";
            _server = new Server(new ServerOptions { Urls = Url, BanUids = new List<int>(banUids), Log = TextWriter.Null });
            _server.Start();
        }

        public string Url { get; }

        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        /// <summary> 运行到输入结束或游戏退出，返回输出；"server stop" / "server start" 在游戏做完前面的命令后停下或重开服务器 </summary>
        public string Play(params string[] commands)
        {
            // UTF-8 output decoding keeps the Chinese text intact for the asserts.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                StandardOutputEncoding = Encoding.UTF8,
            };
            start.Environment["GAME_SERVER_URL"] = Url;
            foreach (KeyValuePair<string, string> setting in Settings)
            {
                start.Environment[setting.Key] = setting.Value;
            }
            using (Process game = Process.Start(start))
            {
                StringBuilder output = new StringBuilder();
                // Lines arrive on another thread, so every access to the builder is locked. A null
                // line marks the end of the stream.
                game.OutputDataReceived += (sender, line) =>
                {
                    if (line.Data != null) lock (output) output.Append(line.Data).Append('\n');
                };
                game.BeginOutputReadLine();
                try
                {
                    foreach (string command in commands)
                    {
                        // Server commands are handled here and never sent to the game. The sync
                        // mark first makes sure the game has acted on every earlier line.
                        if (command.StartsWith("server "))
                        {
                            WaitForGame(game, output);
                            if (command == "server stop") _server.Stop(); else _server.Start();
                            continue;
                        }
                        game.StandardInput.WriteLine(command);
                    }
                    // Closing input tells the game that no commands are left, so it can end on its
                    // own.
                    game.StandardInput.Close();
                }
                catch (IOException)
                {
                    // 游戏已经退出
                }
                // The parameterless WaitForExit also waits for the asynchronous output reader to
                // drain, so the last lines are in the builder before it is read.
                game.WaitForExit();
                lock (output) return output.ToString();
            }
        }

        // 以一条找不到对象的 show 为界，等游戏做完已写入的命令
        private static void WaitForGame(Process game, StringBuilder output)
        {
            // A fresh GUID name is not expected to match any object, so the only matching
            // no-object reply is the one to this call.
            string mark = "sync-" + Guid.NewGuid().ToString("N");
            game.StandardInput.WriteLine("show " + mark);
            Stopwatch watch = Stopwatch.StartNew();
            // Gives up without error after 30 seconds or once the game has exited; the caller then
            // stops or starts the server anyway.
            while (watch.Elapsed < TimeSpan.FromSeconds(30) && !game.HasExited)
            {
                lock (output)
                {
                    if (output.ToString().Contains("device: no object " + mark)) return;
                }
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary> 游戏之外直接向服务器提交表单（如 "uid=1&build_id=1"），返回回复 </summary>
        public string Post(string path, string form)
        {
            using (HttpClient http = new HttpClient())
            {
                // Blocks on the responses with .Result. StringContent with a null encoding sends
                // the form as UTF-8.
                return http.PostAsync(Url + path, new StringContent(form, null, "application/x-www-form-urlencoded")).Result.Content.ReadAsStringAsync().Result;
            }
        }

        public static int Count(string text, string part)
        {
            // Counts non-overlapping occurrences: "a,b,c" split on "," gives 3 pieces, so the
            // result is 2.
            return text.Split(part).Length - 1;
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary> 没有服务器在听的地址 </summary>
        public static string ClosedUrl()
        {
            return $"http://localhost:{FreePort()}/";
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped at once so the server
            // can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
