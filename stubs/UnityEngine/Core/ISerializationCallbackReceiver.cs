// Stand-in for UnityEngine.ISerializationCallbackReceiver (Unity engine stand-in).
namespace UnityEngine
{
    /// <summary> 序列化回调 </summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
