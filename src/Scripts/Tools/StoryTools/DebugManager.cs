using Candy;
using UnityEngine;
using Debug = Candy.Debug;

public class DebugManager : MonoSingleton<DebugManager>
{
    public string[] RuntimeModeOptions => this._runtimeModeOptions;

    /// <summary>
    /// Display labels in order: index 0 Debug, 1 Preannouncement, 2 Release.
    /// </summary>
    private readonly string[] _runtimeModeOptions = new[] {"Debug(调试)", "Preannouncement(预发布)", "Release(发布)"};
    
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(GlobalDefine.MODE_ENVIRONMENT);
    }
}
