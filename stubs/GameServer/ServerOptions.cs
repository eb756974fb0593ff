// Stand-in for the game server: start options (URL prefix, banned uids, tile data path, activity switch, log).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    /// <summary>
    /// Options of the stand-in server, filled from the command line or by tests.
    /// </summary>
    public sealed class ServerOptions
    {
        /// <summary>HttpListener prefix, must end with '/'.</summary>
        public string Urls = "http://localhost:5080/";

        /// <summary>Every request carrying one of these uids answers status 403.</summary>
        public List<int> BanUids = new List<int>();

        /// <summary>Path of AllTmxData.json; null = search src/Resources/Data/AllTmxData.json upwards.</summary>
        public string TmxDataPath;

        /// <summary>Shop activity on (--activity).</summary>
        public bool Activity;

        /// <summary>One line per request.</summary>
        public TextWriter Log = Console.Out;
    }
}
