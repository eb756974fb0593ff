// Stand-in for UnityEngine.AndroidJavaObject (Unity engine stand-in): calls go to the Android host stand-in.
namespace UnityEngine
{
    /// <summary> Java 对象 </summary>
    public class AndroidJavaObject
    {
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            AndroidHost.Call(methodName, args);
            return default(ReturnType);
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidHost.Call(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject() : default(FieldType);
        }
    }
}
