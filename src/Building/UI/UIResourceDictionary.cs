/*
 * Keeps a string-to-Object resource dictionary in a form Unity can save, since Unity does not
 * serialize Dictionary directly. Before serialization the dictionary is copied into the hidden
 * entry list; after deserialization the dictionary is rebuilt from that list. The list serves only
 * as storage between these two callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能描述：建造相关资源管理系统
/// </summary>
public class UIResourceDictionary : MonoBehaviour, ISerializationCallbackReceiver
{
    /// <summary>
    /// 资源字典
    /// </summary>
    private Dictionary<string, Object> _resources = new Dictionary<string, Object>();
    /// <summary>
    /// 资源字典
    /// </summary>
    public Dictionary<string, Object> Resources { get { return _resources; } }

    /// <summary>
    /// Unity自定义序列与反序列
    /// </summary>
    [System.Serializable]
    public class UIResourceDictionaryEntry
    {
        [SerializeField] public string Key;
        [SerializeField] public Object Value;

        public UIResourceDictionaryEntry()
        {
        }

        public UIResourceDictionaryEntry(string key, Object value)
        {
            this.Key = key;
            this.Value = value;
        }
    }

    [HideInInspector]
    [SerializeField]
    private List<UIResourceDictionaryEntry> _entries = new List<UIResourceDictionaryEntry>();

    /// <summary>
    /// 序列化
    /// </summary>
    public void OnBeforeSerialize()
    {
        // Clearing first makes the list mirror the current dictionary instead of piling up copies
        // on every save.
        _entries.Clear();
        foreach (KeyValuePair<string, Object> kvp in _resources)
        {
            _entries.Add(new UIResourceDictionaryEntry(kvp.Key, kvp.Value));
        }
    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public void OnAfterDeserialize()
    {
        _resources.Clear();
        foreach (UIResourceDictionaryEntry entry in _entries)
        {
            // Dictionary.Add throws on a duplicate or null key, so the saved entries must have
            // unique, non-null keys.
            _resources.Add(entry.Key, entry.Value);
        }
    }
}
