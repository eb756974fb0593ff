/*
 * Serializable data classes that mirror the server's JSON replies for the town-building game:
 * versioning, login token, user info, the map layout, the shop, building actions, unlock settings,
 * tutorial steps and the bag. Most top-level classes follow one envelope shape, with an int
 * status, a string msg and a typed data member holding the payload class declared next to it.
 * Payload field names are snake case and public, so a name-based deserializer binds each one to
 * the matching JSON key; renaming a field changes which key fills it.
 */
using System;
using System.Collections.Generic;
using Candy;
using UnityEngine;
using UnityEngine.Tilemaps;

// 获取版本号返回的结构体

[Serializable]
public class RootCom
{
    /// <summary>
    /// Envelope with only status and msg, for replies whose payload is not needed; the wrappers
    /// below repeat these two fields and add data.
    /// </summary>
    public int status;
    public string msg;
    
}



/// <summary>
/// Wraps the login reply; the token is read through data.auth_token.
/// </summary>
[Serializable]
public class Root
{
    public int status;            // 200
    public string msg;             // OK
    public UserToken data;          // 内层对象
}

[Serializable]
public class RootVersion
{
    public int status;            // 200
    public string msg;             // OK
    public GetVersion data;          // 内层对象
}

[Serializable]
public class RootUserInfo
{
    public int status;     
    public string msg;   
    public PlayerData data;          //  PlayerData
}


[Serializable]
public class RootMagicUserInfo
{
    public int status;     
    public string msg;   
    public MagicDataUserInfo data;
}



/****** 内层实际载荷 ******/
[Serializable]
public class GetVersion
{
    /// <summary>
    /// Kept as double rather than int, so a seconds value like the one shown fits and any
    /// fractional part is not lost.
    /// </summary>
    public double timestamp;                  // 1738805169
}

/****** 内层实际载荷 ******/
[Serializable]
public class UserToken
{
    public string auth_token;
}

[Serializable]
public class MagicDataUserInfo
{
    public MagicUserInfo user_info;
}

[Serializable]
public class MagicUserInfo
{
    public string nickname;
}

/// <summary>
/// 初始化加载的数据
/// </summary>
[Serializable]
public class RootInitTmxInfo
{
    public int status;
    public string msg;   
    public Map data;

}

[Serializable]
public class Map
{
    public List<SingleMapInfo> map;
}

[Serializable]
public class SingleMapInfo
{
    public int user_build_id;
    /// <summary>
    /// Tile cell of the object, as a Vector3Int so it can be used directly as a cell key like the
    /// ones in MapObjectManager.
    /// </summary>
    public Vector3Int tmx_position;
    public int build_id;
    public string type;
    public string mark;
    public int space_usage;
    public int level;
    public int remain_time;
    public int status;
    public int produce_remain_time;
    public int build_time;
    public int produce_time;
}

/// <summary>
/// 购买成功
/// </summary>
[Serializable]
public class RootBuyComplete
{
    public int status;     // 200
    public string msg;     // OK
    public BuyCompleteInfo data;    
}

[Serializable]
public class BuyCompleteInfo
{
    public string mark;
    /// <summary>
    /// The stone balance arrives as a string here and in SaleFinish, UpgradeBuildInfo and
    /// ReceiveProduce, so callers parse it before doing arithmetic.
    /// </summary>
    public string magic_stone_available;//剩余原石
    /// <summary>
    /// magic_exp is a string in this reply but an int in UpgradeBuildInfo, so each is read with its
    /// own type.
    /// </summary>
    public string magic_exp;//魔力经验
    public int user_build_id;
}

/// <summary>
/// 解锁商店数据
/// </summary>
[Serializable]
public class RootShop
{
    public int status;     // 200
    public string msg;
    /// <summary>
    /// Regular and event goods come as two separate lists of the same ShopProperty shape.
    /// </summary>
    public List<ShopProperty> data;    // 商店数据
    public List<ShopProperty> activity; // 活动商品数据
    public int end_time;                // 活动商品倒计时（单位：秒）=0，表示不限时
}

/// <summary>
/// 商店地块数据
/// </summary>
[Serializable]
public class ShopProperty
{
    public int id;
    public string mark;
    public int unlock_camp_level;                   // 解锁需要主堡等级
    public string map_image;                        // 建筑图像
    public string shop_image;                       // 图标图像
    public string type;                             // 类型：inter内部建筑 outer外部地块
    public int shop_magic_stone_cost;               // 商店购买需要原石
    public int xp_get;                              // 完工获取经验值
    public int max_num;                             // 商品限购数量 =0表示不限购
    public int is_lock;                             // 解锁是否已解锁 1已解锁 0未解锁
    public int has_num;                             // 已购买数量
    public int people_get;                          // 完工获取人流量
    public string name;                                  // 建筑名称
    public int build_time;                          // 建造时间
    public string url;                              // 图标
    public int discount_price;                      // 折扣价格
    public int reward;                              // 可售卖获得原石
    public int is_attend;                           // 是否参加活动 = 1参加，=0不参加
}

/// <summary>
/// 售卖获得的结构体
/// </summary>
[Serializable]
public class RootSaleBuild
{
    public int status;
    public string msg;
    public SaleFinish data;
}

[Serializable]
public class SaleFinish
{
    /// <summary>
    /// Only the new balance is returned after a sale, as a string.
    /// </summary>
    public string magic_stone_available;
}


/// <summary>
/// 完工获得的结构体
/// </summary>
[Serializable]
public class RootCompleteBuild
{
    public int status;
    public string msg;
    public CompleteBuild data;
}

[Serializable]
public class CompleteBuild
{
    /// <summary>
    /// Reward figures from finishing a build; user_build_id identifies which placed building they
    /// belong to.
    /// </summary>
    public int people_num;
    public int xp_get;
    public int user_build_id;
}


/// <summary>
/// 升级获得的结构体
/// </summary>
[Serializable]
public class RootUpgradeBuild
{
    public int status;
    public string msg;
    public UpgradeBuildInfo data;
}

[Serializable]
public class UpgradeBuildInfo
{
    public string magic_stone_available;
    public int magic_exp;
    public int build_index;
    public int magic_stone_reward;//升级消耗
    public int people_num;
    /// <summary>
    /// Nested camp-level details; unlock_content is a string, while the other values are ints.
    /// </summary>
    public CampUpgradeBuildInfo up_level;
}

[Serializable]
public class CampUpgradeBuildInfo
{
    public string unlock_content;
    public int id;
    public int camp_level;
    public int people_max;
    public int magic_stone_reward;
    public int produce_magic_stone;
}


[Serializable]
public class RootMoveBuild
{
    /// <summary>
    /// Moving a building returns no payload, only status and msg.
    /// </summary>
    public int status;
    public string msg;
}


//建筑详情需要的信息
[Serializable]
public class RootBuildDetail
{
    // 列表回显完整数据
    public int           status;
    public string        msg;
    public BuildDetail   data;
}

/// <summary>
/// 建筑详情查看的信息
/// </summary>
[Serializable]
public class BuildDetail
{
    /// <summary>
    /// Most identifiers and counts in this detail are strings, while level, next_level, max_level
    /// and the upgrade costs are ints that can be compared directly.
    /// </summary>
    public string id;
    public string uid;
    public string build_id;
    public int level;
    public string status;
    public string create_time;
    public string build_start_time;
    public string build_end_time;
    public string people_num;
    public string mark;
    public string name;
    public string description;
    public int next_level;                   // 下一级别
    /// <summary>
    /// Kept as an int flag rather than a bool, like is_lock and is_attend in ShopProperty.
    /// </summary>
    public int can_upgrade;
    public int upgrade_xp_get;               // 升级获取经验
    public int upgrade_magic_stone_cost;     // 升级需消耗原石
    public int upgrade_people_get;           // 升级获取人数
    public string produce_magic_stone;       // 累积产出
    public int sell_stone_num;               // 获取原石
    public int max_level;
}


[Serializable]
public class RootReceiveProduce
{
    public  int           status;
    public  string        msg;
    public  ReceiveProduce    data;
}

[Serializable]
public class ReceiveProduce
{
    public string magic_stone_available;
    public int produce_remain_time;
}



[Serializable]
public class RootUnlockConfig
{
    public  int          status;
    public  string       msg;
    /// <summary>
    /// The list sits directly under data, with no wrapping object.
    /// </summary>
    public List<UnlockConfig>   data;  // 直接挂 data 数组
}
[Serializable]
public class UnlockConfig
{
    public int id  ;
    /// <summary>
    /// One row of unlock settings, with a people count, a land count and a stone cost per id.
    /// </summary>
    public int people_num ;
    public int unlock_land_num;
    public int magic_stone_cost;
}



[Serializable]
public class RootUnlockMap
{
    public int status;
    public string msg;
    
}


[Serializable]
public class RootNewStep
{
    public int status;
    public string msg;
}


[Serializable]
public class RootNewStepInfo
{
    public int status;
    public string msg;
    public NewStepInfo data;
}


[Serializable]
public class NewStepInfo
{
    public int new_step_2;
    /// <summary>
    /// Reuses the ShopProperty shape, so the building offered at this step carries the same fields
    /// as a shop entry.
    /// </summary>
    public ShopProperty build;
}



[Serializable]
public class RootMyBagInfo
{
    public int status;
    public string msg;
    public List< MyBagInfo> data;
}

//具体的数据
[Serializable]
public class MyBagInfo
{ 
    public string mark;//标识
    public int has_num;//数量
    public string type;//类型：内部建筑inter，外部地块outer
    /// <summary>
    /// One mark can map to several placed objects, so ids come as a list; has_num is sent as a
    /// separate field.
    /// </summary>
    public List<int> obj_id;    // 进入地图后实际存在的建筑/地块ID列表
    public int obj_type;    // 0其他 1出租屋 2农场
    public int unlock_camp_level; //要解锁对应的等级       
    public int is_lock;         //是否解锁 0 没有解锁 1解锁
}
