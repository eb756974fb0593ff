// Stand-in for UnityEngine.WWWForm (Unity engine stand-in): an url-encoded form.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary> 表单 </summary>
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}
