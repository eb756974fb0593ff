/*
 * Base for UI views that records the last Show argument in IsShow. An override that skips
 * base.Show leaves IsShow unchanged.
 */
using UnityEngine;

/// <summary>
/// UI界面系统：界面基类，记录当前是否显示
/// </summary>
public class UIBase : MonoBehaviour
{
    public bool IsShow { get; private set; }

    public virtual void Show(bool isShow)
    {
        IsShow = isShow;
    }
}
