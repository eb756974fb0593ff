// Stand-in for the game server: the game's tile data (src/Resources/Data/AllTmxData.json), read once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// Tiles of the map file; the LockMapId-0 tiles are unlocked for every new user.
    /// </summary>
    public sealed class TmxMap
    {
        private const string RelativePath = "src/Resources/Data/AllTmxData.json";

        /// <summary>Tiles with LockMapId 0, in file order.</summary>
        public readonly List<(int X, int Y)> InitialTiles = new List<(int X, int Y)>();

        /// <summary>Reads the file at <paramref name="path"/> (null = search the default).</summary>
        public TmxMap(string path)
        {
            path = path ?? FindDefault();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonElement tile in doc.RootElement.GetProperty("tmxInfos").EnumerateArray())
                {
                    if (tile.GetProperty("LockMapId").GetInt32() != 0)
                    {
                        continue;
                    }
                    JsonElement pos = tile.GetProperty("TmxPosition");
                    (int X, int Y) cell = (pos.GetProperty("x").GetInt32(), pos.GetProperty("y").GetInt32());
                    if (!InitialTiles.Contains(cell))
                    {
                        InitialTiles.Add(cell);
                    }
                }
            }
        }

        /// <summary>Walks up from the binary and from the current directory until the data file exists.</summary>
        private static string FindDefault()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, RelativePath);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            throw new FileNotFoundException("找不到 " + RelativePath + "，请用 --tmx 指定");
        }
    }
}
