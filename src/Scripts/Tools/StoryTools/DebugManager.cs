using Candy;
using UnityEngine;
using Debug = Candy.Debug;

public class DebugManager : MonoSingleton<DebugManager>
{
    public string[] RumtimeModeOptions => this._rumtimeModeOptions;

    private readonly string[] _rumtimeModeOptions = new[] {"Debug(调试)", "Preannouncement(预发布)", "Release(发布)"};
    
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(GlobalDefine.MODE_ENVIRONMENT);
    }
}
