using Candy;
using UnityEngine.Tilemaps;
using UnityEngine;
using System;

/// <summary>
/// Fields are serialized by name, so renaming one changes which stored or received field it maps
/// to.
/// </summary>
[Serializable]
public class PlayerData
{
    public string id;
    public string uid;            //用户ID
    public int magic_level;           //等级
    public int magic_stone;       //黑钻石
    public int magic_stone_available; // 黑钻石可用数量
    public int magic_exp;              //经验
    public string create_time;        //创建时间
    public string nickname;            //玩家昵称
    public string avatar;             //头像
    public int magic_exp_now;          //当前经验
    public int magic_exp_need;        //升级经验
    public string magic_name;         //等级对应法师的名称
    /// <summary>
    /// The VIP flags are strings, so compare them with "1" and "0" rather than as numbers. The same
    /// applies to is_svip.
    /// </summary>
    public string is_vip;              //1会员0未开通
    public string is_svip;               //1会员0未开通
    public int show_step;             //是否完成新手引导流程，1完成，0未完成，如果未完成客户端轮循获取一次服务器这个字段。
    public string people_num;          //当前人口数量
    public int bag_remind;            //背包提醒 0为无提醒 1为提醒
}

[Serializable]
public class GridData
{
    public TmxInfo[] tmxInfos;
}
