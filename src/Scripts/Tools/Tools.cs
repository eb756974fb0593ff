/*
 * Turns a Hashtable of request fields into a signature, a GET query string or a POST form, and
 * also supplies Unix time and a per-run counter. All three request builders walk the keys in the
 * same ordinal-sorted order, so the fields and the signature follow one fixed sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 工具：请求参数、签名、时间与编号
/// </summary>
public static class Tools
{
    private static int _buildIndex;

    /// <summary>
    /// 签名：按键排序的 key=value& 加上密钥，取 MD5
    /// </summary>
    public static string GetSign(Hashtable ht)
    {
        StringBuilder sb = new StringBuilder();
        foreach (string key in SortedKeys(ht))
        {
            // Values go in unescaped and the trailing & is kept before the key. For example, {b=2,
            // a=1} hashes "a=1&b=2&" followed by the key.
            sb.Append(key).Append('=').Append(ht[key]).Append('&');
        }
        sb.Append(GlobalDefine.SIGN_KEY);
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(sb.ToString()));
        // Produces 32 lowercase hex characters from the 16-byte digest.
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    /// <summary>
    /// GET 参数：key=value&key=value
    /// </summary>
    public static string HttpGetParameter(Hashtable ht)
    {
        List<string> pairs = new List<string>();
        foreach (string key in SortedKeys(ht))
        {
            // Only the values are escaped; keys are used as they are. A null value throws at
            // ToString.
            pairs.Add(key + "=" + Uri.EscapeDataString(ht[key].ToString()));
        }
        return string.Join("&", pairs);
    }

    /// <summary>
    /// POST 表单
    /// </summary>
    public static WWWForm HttpPostForm(Hashtable ht)
    {
        WWWForm form = new WWWForm();
        foreach (string key in SortedKeys(ht))
        {
            form.AddField(key, ht[key].ToString());
        }
        return form;
    }

    /// <summary>
    /// 当前时间（Unix 秒）
    /// </summary>
    public static long ConvertDateTimeInt()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 本次运行中唯一的建筑编号：1, 2, 3 ...
    /// </summary>
    public static int GetBuildIndex()
    {
        _buildIndex++;
        return _buildIndex;
    }

    private static List<string> SortedKeys(Hashtable ht)
    {
        List<string> keys = new List<string>();
        foreach (object key in ht.Keys)
        {
            keys.Add(key.ToString());
        }
        // Ordinal sorting keeps the order independent of culture; for example, "Z" sorts before
        // "a".
        keys.Sort(StringComparer.Ordinal);
        return keys;
    }
}
