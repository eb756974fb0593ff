// Stand-in for the game server: command line entry (dotnet run --project stubs/GameServer -- --urls ...).
using System;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Parses the options, starts a <see cref="Server"/> and blocks forever.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Options: --urls &lt;prefix&gt;, --ban &lt;uid&gt; (repeatable), --tmx &lt;path&gt;, --activity.
        /// </summary>
        public static int Main(string[] args)
        {
            ServerOptions options = new ServerOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                bool hasValue = i + 1 < args.Length;
                if (arg == "--urls" && hasValue)
                {
                    options.Urls = args[++i];
                    if (!options.Urls.EndsWith("/"))
                    {
                        options.Urls += "/";
                    }
                }
                else if (arg == "--ban" && hasValue && int.TryParse(args[i + 1], out int uid))
                {
                    options.BanUids.Add(uid);
                    i++;
                }
                else if (arg == "--tmx" && hasValue)
                {
                    options.TmxDataPath = args[++i];
                }
                else if (arg == "--activity")
                {
                    options.Activity = true;
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--urls http://localhost:5080/] [--ban <uid>]... [--tmx <path>] [--activity]");
                    return 2;
                }
            }

            Server server = new Server(options);
            server.Start();
            Console.WriteLine("GameServer listening on " + options.Urls);
            // 一直运行，直到进程被结束
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
