// Stand-in for UnityEngine.JsonUtility (Unity engine stand-in): public and [SerializeField] fields only.
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary> JSON 工具 </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)Serialization.Read(JsonNode.Parse(json), typeof(T), null, false);
        }
    }
}
