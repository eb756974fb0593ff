// Stand-in for the game server: the reply envelope {"status","msg","data"} every route answers with.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Unicode;

namespace GameServer
{
    /// <summary>
    /// Builds and serializes reply roots (success 1, refusal 0, banned 403).
    /// </summary>
    public static class Reply
    {
        public const int StatusOk = 1;
        public const int StatusRefused = 0;
        public const int StatusBanned = 403;

        // 中文原样输出，方便日志和 curl 查看
        private static readonly JsonSerializerOptions _json = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.All),
        };

        /// <summary>{"status":1,"msg":"","data":data}.</summary>
        public static JsonObject Ok(JsonNode data)
        {
            return new JsonObject { ["status"] = StatusOk, ["msg"] = "", ["data"] = data };
        }

        /// <summary>{"status":1,"msg":""} for replies without data.</summary>
        public static JsonObject Ok()
        {
            return new JsonObject { ["status"] = StatusOk, ["msg"] = "" };
        }

        /// <summary>{"status":0,"msg":reason}.</summary>
        public static JsonObject Fail(string reason)
        {
            return new JsonObject { ["status"] = StatusRefused, ["msg"] = reason };
        }

        /// <summary>{"status":403,"msg":"账号已被封禁"}: the client quits.</summary>
        public static JsonObject Banned()
        {
            return new JsonObject { ["status"] = StatusBanned, ["msg"] = "账号已被封禁" };
        }

        /// <summary>JSON text of a reply.</summary>
        public static string Serialize(JsonObject root)
        {
            return root.ToJsonString(_json);
        }
    }
}
