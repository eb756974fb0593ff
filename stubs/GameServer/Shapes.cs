// Stand-in for the game server: JSON shapes of the client's data classes (BaseInfo.cs, PlayerData.cs), every field.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// One method per client class; field names and JSON types exactly as the C# fields.
    /// </summary>
    public static class Shapes
    {
        /// <summary>PlayerData.</summary>
        public static JsonObject PlayerData(User u)
        {
            int level = Catalogue.LevelOf(u.Exp, out int expNow);
            return new JsonObject
            {
                ["id"] = u.Uid.ToString(),
                ["uid"] = u.Uid.ToString(),
                ["magic_level"] = level,
                ["magic_stone"] = u.StonesTotal,
                ["magic_stone_available"] = u.Stones,
                ["magic_exp"] = u.Exp,
                ["create_time"] = u.CreateTime.ToString(),
                ["nickname"] = u.Nickname,
                ["avatar"] = "",
                ["magic_exp_now"] = expNow,
                ["magic_exp_need"] = Catalogue.ExpNeed(level),
                ["magic_name"] = Catalogue.MagicName(level),
                ["is_vip"] = "0",
                ["is_svip"] = "0",
                ["show_step"] = u.Step >= 16 ? 1 : 0,
                ["people_num"] = u.People.ToString(),
                ["bag_remind"] = u.Bag.Count > 0 ? 1 : 0,
            };
        }

        /// <summary>ShopProperty of a catalogue item for this user (plain shop entry).</summary>
        public static JsonObject ShopProperty(CatalogueItem item, User u)
        {
            return ShopProperty(item, u, "", 0, 0, 0);
        }

        /// <summary>ShopProperty with the activity fields.</summary>
        public static JsonObject ShopProperty(CatalogueItem item, User u, string url, int discountPrice, int reward, int isAttend)
        {
            return new JsonObject
            {
                ["id"] = item.Id,
                ["mark"] = item.Mark,
                ["unlock_camp_level"] = item.UnlockCampLevel,
                ["map_image"] = "",
                ["shop_image"] = "",
                ["type"] = item.Type,
                ["shop_magic_stone_cost"] = item.Price,
                ["xp_get"] = item.XpGet,
                ["max_num"] = item.MaxNum,
                ["is_lock"] = u.IsLock(item),
                ["has_num"] = u.Count(item),
                ["people_get"] = item.PeopleGet,
                ["name"] = item.Name,
                ["build_time"] = item.BuildTime,
                ["url"] = url,
                ["discount_price"] = discountPrice,
                ["reward"] = reward,
                ["is_attend"] = isAttend,
            };
        }

        /// <summary>SingleMapInfo of an unlocked tile of <paramref name="u"/>; <paramref name="b"/> = the building anchored there or null.</summary>
        public static JsonObject SingleMapInfo(User u, int x, int y, UserBuilding b, long now)
        {
            bool built = b != null;
            int status = built ? b.StatusAt(now) : UserBuilding.StatusNormal;
            // 现在可以升级的房屋：点击后倒计时升级
            if (status == UserBuilding.StatusNormal && built && b.Item.Type == "house" && u.UpgradeRefusal(b) == null)
            {
                status = UserBuilding.StatusUpgrade;
            }
            bool camp = built && b.Item.IsBaseCamp;
            return new JsonObject
            {
                ["user_build_id"] = built ? b.Id : 0,
                ["tmx_position"] = new JsonObject { ["x"] = x, ["y"] = y, ["z"] = 0 },
                ["build_id"] = built ? b.Item.Id : -1,
                ["type"] = built ? b.Item.Type : "",
                ["mark"] = built ? b.Item.Mark : "",
                // 占用标记由客户端自己填写
                ["space_usage"] = 0,
                ["level"] = built ? b.Level : 0,
                ["remain_time"] = status == UserBuilding.StatusBuilding ? (int)(b.BuildEnd - now) : 0,
                ["status"] = status,
                ["produce_remain_time"] = camp ? (int)Math.Max(0, b.ProduceNext - now) : 0,
                ["build_time"] = built ? (int)(b.BuildEnd - b.BuildStart) : 0,
                ["produce_time"] = camp ? Catalogue.Camp(b.Level).ProduceTime : 0,
            };
        }

        /// <summary>BuyCompleteInfo (buy and bag put).</summary>
        public static JsonObject BuyComplete(UserBuilding b, User u)
        {
            return new JsonObject
            {
                ["mark"] = b.Item.Mark,
                ["magic_stone_available"] = u.Stones.ToString(),
                ["magic_exp"] = u.Exp.ToString(),
                ["user_build_id"] = b.Id,
            };
        }

        /// <summary>BuildDetail of a building.</summary>
        public static JsonObject BuildDetail(User u, UserBuilding b, long now)
        {
            CatalogueItem item = b.Item;
            return new JsonObject
            {
                ["id"] = b.Id.ToString(),
                ["uid"] = u.Uid.ToString(),
                ["build_id"] = item.Id.ToString(),
                ["level"] = b.Level,
                ["status"] = b.StatusAt(now).ToString(),
                ["create_time"] = b.CreateTime.ToString(),
                ["build_start_time"] = b.BuildStart.ToString(),
                ["build_end_time"] = b.BuildEnd.ToString(),
                ["people_num"] = item.PeopleAt(b.Level).ToString(),
                ["mark"] = item.Mark,
                ["name"] = item.Name,
                ["description"] = item.Description,
                ["next_level"] = Math.Min(b.Level + 1, item.MaxLevel),
                ["can_upgrade"] = u.UpgradeRefusal(b) == null ? 1 : 0,
                ["upgrade_xp_get"] = item.UpgradeXp(b.Level),
                ["upgrade_magic_stone_cost"] = item.UpgradeCost(b.Level),
                ["upgrade_people_get"] = item.UpgradePeople(b.Level),
                ["produce_magic_stone"] = item.IsBaseCamp ? Catalogue.Camp(b.Level).ProduceMagicStone.ToString() : "0",
                ["sell_stone_num"] = item.SellValue(b.Level),
                ["max_level"] = item.MaxLevel,
            };
        }

        /// <summary>CampUpgradeBuildInfo of a camp level row.</summary>
        public static JsonObject CampUpgrade(CampLevel row)
        {
            return new JsonObject
            {
                ["unlock_content"] = row.UnlockContent,
                ["id"] = row.Level,
                ["camp_level"] = row.Level,
                ["people_max"] = row.PeopleMax,
                ["magic_stone_reward"] = row.MagicStoneReward,
                ["produce_magic_stone"] = row.ProduceMagicStone,
            };
        }

        /// <summary>UnlockConfig of a land price row.</summary>
        public static JsonObject UnlockConfig(UnlockRow row)
        {
            return new JsonObject
            {
                ["id"] = row.Id,
                ["people_num"] = row.PeopleNum,
                ["unlock_land_num"] = row.UnlockLandNum,
                ["magic_stone_cost"] = row.MagicStoneCost,
            };
        }

        /// <summary>List of MyBagInfo: the bag grouped by mark, in order of first appearance.</summary>
        public static JsonArray Bag(User u)
        {
            JsonArray list = new JsonArray();
            Dictionary<CatalogueItem, JsonObject> groups = new Dictionary<CatalogueItem, JsonObject>();
            foreach (BagEntry e in u.Bag)
            {
                if (!groups.TryGetValue(e.Item, out JsonObject group))
                {
                    group = new JsonObject
                    {
                        ["mark"] = e.Item.Mark,
                        ["has_num"] = 0,
                        ["type"] = e.Item.Type,
                        ["obj_id"] = new JsonArray(),
                        ["obj_type"] = e.ObjType,
                        ["unlock_camp_level"] = e.Item.UnlockCampLevel,
                        ["is_lock"] = u.IsLock(e.Item),
                    };
                    groups.Add(e.Item, group);
                    list.Add(group);
                }
                group["obj_id"].AsArray().Add(e.ObjId);
                group["has_num"] = group["has_num"].GetValue<int>() + 1;
            }
            return list;
        }
    }
}
