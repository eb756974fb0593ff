/*
 * Loads tile configuration JSON from Unity Resources and indexes it by grid position, inside a
 * lazily created shared instance. Each loader reads a text asset through ReadConfig, parses it
 * into GridData with JsonUtility, and copies every entry into a new TmxInfo keyed by its
 * TmxPosition. One dictionary holds all buildable tiles and the other holds the magic-tree tiles.
 * The Clear methods empty a dictionary before refilling it, which the loaders need because they
 * only add entries.
 */
using Candy;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Debug = Candy.Debug;

/// <summary>
/// 获取读取配置类
/// </summary>
public class ReadTemplate
{
    private static ReadTemplate _instance;    //静态实例化接口

    public static ReadTemplate getInstance()
    {
        // Creates the instance on the first call and returns that same object afterwards, so every
        // caller shares both dictionaries.
        if (_instance == null)
        {
            _instance = new ReadTemplate();
        }
        return _instance;
    }

    public Dictionary<Vector3Int, TmxInfo> AllTmxInfoDic = new Dictionary<Vector3Int, TmxInfo>();    //所有可建造的瓦片信息
    public Dictionary<Vector3Int, TmxInfo> MagicTreesTmxInfoDic = new Dictionary<Vector3Int, TmxInfo>();    //魔法树信息

    private string PathName = "Data/";        //配置的文件夹名称

    public ReadTemplate()
    {
    }
    /// <summary>
    /// 读取配置
    /// </summary>
    void init()
    {
        //幻境瓦片信息
        SetAllTmxInfo();
        //魔法树瓦片信息
        SetMagicTreesTmxInfo();
    }

    #region 所有瓦片配置信息
    /// <summary>
    /// 获取所有瓦片配置信息
    /// </summary>
    private void SetAllTmxInfo()
    {
        GridData tmxData = JsonUtility.FromJson<GridData>(ReadConfig("AllTmxData"));
        for (int i = 0; i < tmxData.tmxInfos.Length; i++)
        {
            // The unlock flag is set to false here whatever the JSON held, so every loaded tile
            // starts locked.
            TmxInfo newInfo = new TmxInfo(tmxData.tmxInfos[i].TmxId, tmxData.tmxInfos[i].TmxPosition, tmxData.tmxInfos[i].TmxDeep, tmxData.tmxInfos[i].TmxType, false, tmxData.tmxInfos[i].LockMapId);
            // Dictionary.Add throws on a repeated key, so the asset must not list two tiles at the
            // same position, and the dictionary must not already hold these positions.
            AllTmxInfoDic.Add(tmxData.tmxInfos[i].TmxPosition, newInfo);
        }
    }

    /// <summary>
    /// 清除并重新读取所有瓦片配置信息
    /// </summary>
    public void ClearAllTmxInfo()
    {
        AllTmxInfoDic.Clear();
        SetAllTmxInfo();
    }
    #endregion

    #region 魔法树配置信息
    /// <summary>
    /// 获取魔法树配置信息
    /// </summary>
    private void SetMagicTreesTmxInfo()
    {
        GridData tmxData = JsonUtility.FromJson<GridData>(ReadConfig("LockedMapRight"));

        for (int i = 0; i < tmxData.tmxInfos.Length; i++)
        {
            TmxInfo newInfo = new TmxInfo(tmxData.tmxInfos[i].TmxId, tmxData.tmxInfos[i].TmxPosition, tmxData.tmxInfos[i].TmxDeep, tmxData.tmxInfos[i].TmxType, false, tmxData.tmxInfos[i].LockMapId);
            MagicTreesTmxInfoDic.Add(tmxData.tmxInfos[i].TmxPosition, newInfo);
        }
    }

    /// <summary>
    /// 清除默认 魔法树配置信息
    /// </summary>
    public void ClearMagicTreesTmxInfo()
    {
        MagicTreesTmxInfoDic.Clear();
        //刷新（重新读取）配置
        SetMagicTreesTmxInfo();
        Debug.Log("初始模板数据完成", Color.blue);
    }
    #endregion

    /// <summary>
    /// 验证文本数据是否有效
    /// </summary>
    /// <param name="_text">json格式数据</param>
    /// <returns></returns>
    bool IsValidData(string _text)
    {
        if (_text == null || _text.Length <= 1) return false;

        return true;
    }

    /// <summary>
    /// 加载配置文件
    /// </summary>
    /// <param name="name">要加载的配置文件名称</param>
    /// <returns>字符串</returns>
    public string ReadConfig(string name)
    {
        // Resources.Load takes a path under a Resources folder without the file extension, so the
        // name "AllTmxData" loads "Data/AllTmxData".
        TextAsset txt = Resources.Load<TextAsset>(PathName + name);
        if (txt == null)
        {
            UnityEngine.Debug.LogError("文件读取报错");
            return null;
        }
        return txt.text;
    }
}
