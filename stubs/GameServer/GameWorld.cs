// Stand-in for the game server: the in-memory users and the business logic of every route.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// All users keyed by uid; one public method per route, each taking the form and returning the reply root.
    /// Refusals are thrown as <see cref="RefusalException"/> before any state changes.
    /// </summary>
    public sealed class GameWorld
    {
        public const string Password = "123456";
        private const int StartStones = 1000;
        private const int FinalStep = 16;
        private static readonly (int X, int Y) _campAnchor = (-3, 3);

        private readonly ServerOptions _options;
        private readonly TmxMap _map;
        private readonly Dictionary<int, User> _users = new Dictionary<int, User>();
        private readonly long _activityEnd;
        private readonly CatalogueItem _discountItem = Catalogue.ByMark("woodHouse");
        private readonly CatalogueItem[] _rewardItems = { Catalogue.ByMark("fountain"), Catalogue.ByMark("lampLow") };
        private int _nextBuildId = 1;
        private int _nextObjId = 1;
        private int _nextToken = 1;

        /// <summary>Loads the tiles and seeds the debug user uid 1.</summary>
        public GameWorld(ServerOptions options)
        {
            _options = options;
            _map = new TmxMap(options.TmxDataPath);
            long now = Now();
            // 活动结束时间：2 天 3 小时后（绝对时间戳）
            _activityEnd = now + 2 * 86400 + 3 * 3600;
            SeedDebugUser(now);
        }

        /// <summary>Server clock, unix seconds.</summary>
        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>Mobile number of a uid ("13800000001" for uid 1).</summary>
        public static string MobileOf(int uid)
        {
            return "138" + uid.ToString("D8");
        }

        /// <summary>True when the form names a banned uid, or the mobile of one (Authon).</summary>
        public bool IsBanned(NameValueCollection form)
        {
            foreach (int uid in _options.BanUids)
            {
                if (form["uid"] == uid.ToString() || form["mobile"] == MobileOf(uid))
                {
                    return true;
                }
            }
            return false;
        }

        // ---------------------------------------------------------------- 登录与玩家

        /// <summary>version: server time.</summary>
        public JsonObject Version(NameValueCollection form)
        {
            return Reply.Ok(new JsonObject { ["timestamp"] = Now() });
        }

        /// <summary>user/token: debug login, password 123456.</summary>
        public JsonObject Authon(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["mobile"]) || form["password"] != Password)
            {
                throw new RefusalException("账号或密码错误");
            }
            return Reply.Ok(new JsonObject { ["auth_token"] = "token-" + _nextToken++ });
        }

        /// <summary>user/info: PlayerData.</summary>
        public JsonObject UserInfo(NameValueCollection form)
        {
            return Reply.Ok(Shapes.PlayerData(UserOf(form)));
        }

        /// <summary>guide/step: stores the tutorial step.</summary>
        public JsonObject NewStep(NameValueCollection form)
        {
            User u = UserOf(form);
            int step = Int(form, "step");
            if (step < 0 || step > FinalStep)
            {
                throw new RefusalException("引导步骤无效");
            }
            u.Step = step;
            return Reply.Ok();
        }

        /// <summary>guide/info: tutorial step and the tutorial building.</summary>
        public JsonObject NewStepInfo(NameValueCollection form)
        {
            User u = UserOf(form);
            return Reply.Ok(new JsonObject
            {
                ["new_step_2"] = u.Step,
                ["build"] = Shapes.ShopProperty(Catalogue.ByMark("mushroomHouse"), u),
            });
        }

        // ---------------------------------------------------------------- 地图

        /// <summary>map/init: one entry per unlocked tile.</summary>
        public JsonObject InitTmxInfo(NameValueCollection form)
        {
            User u = UserOf(form);
            long now = Now();
            JsonArray map = new JsonArray();
            foreach ((int x, int y) in u.Tiles)
            {
                map.Add(Shapes.SingleMapInfo(u, x, y, u.BuildingAt(x, y), now));
            }
            return Reply.Ok(new JsonObject { ["map"] = map });
        }

        /// <summary>map/unlock_config: the 16 land prices.</summary>
        public JsonObject UnlockConfig(NameValueCollection form)
        {
            UserOf(form);
            return Reply.Ok(new JsonArray(Catalogue.UnlockRows.Select(r => (JsonNode)Shapes.UnlockConfig(r)).ToArray()));
        }

        /// <summary>map/unlock: pays the next land price and unlocks the listed tiles.</summary>
        public JsonObject UnlockMap(NameValueCollection form)
        {
            User u = UserOf(form);
            int mapId = Int(form, "unlock_map_id");
            List<(int X, int Y)> cells = new List<(int X, int Y)>();
            foreach (string part in (form["positions"] ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
            {
                cells.Add(Pos(part));
            }
            if (cells.Count == 0)
            {
                throw new RefusalException("参数错误：positions");
            }
            if (u.UnlockedMapIds.Contains(mapId))
            {
                throw new RefusalException("该区域已经解锁");
            }
            UnlockRow price = Catalogue.Unlock(u.UnlockedMapIds.Count);
            if (u.Stones < price.MagicStoneCost)
            {
                throw new RefusalException("魔法水晶不足");
            }
            if (u.People < price.PeopleNum)
            {
                throw new RefusalException("人口不足");
            }
            u.Stones -= price.MagicStoneCost;
            foreach ((int X, int Y) cell in cells)
            {
                if (!u.Tiles.Contains(cell))
                {
                    u.Tiles.Add(cell);
                }
            }
            u.UnlockedMapIds.Add(mapId);
            return Reply.Ok();
        }

        // ---------------------------------------------------------------- 商店与建筑

        /// <summary>build/shop: the whole catalogue for this user, plus the activity when on.</summary>
        public JsonObject BuildShop(NameValueCollection form)
        {
            User u = UserOf(form);
            long now = Now();
            // 打折商品在普通列表里也带折扣价（购买面板按普通列表显示价格）
            int discount = ActivityOn(now) ? DiscountPrice() : 0;
            JsonArray items = new JsonArray(Catalogue.Items.Select(i => (JsonNode)Shapes.ShopProperty(i, u, "", i == _discountItem ? discount : 0, 0, 0)).ToArray());
            JsonArray activity = new JsonArray();
            if (ActivityOn(now))
            {
                const string url = "https://example.com/activity";
                activity.Add(Shapes.ShopProperty(_discountItem, u, url, discount, 0, 0));
                foreach (CatalogueItem reward in _rewardItems)
                {
                    // 已拥有该活动物品即已参加
                    int attended = u.Count(reward) > 0 || u.Bag.Exists(e => e.Item == reward) ? 1 : 0;
                    activity.Add(Shapes.ShopProperty(reward, u, url, 0, 1, attended));
                }
            }
            JsonObject root = Reply.Ok(items);
            root["activity"] = activity;
            root["end_time"] = ActivityOn(now) ? (int)_activityEnd : 0;
            return root;
        }

        /// <summary>build/buy: pays and places a new building.</summary>
        public JsonObject BuyBuilding(NameValueCollection form)
        {
            User u = UserOf(form);
            long now = Now();
            CatalogueItem item = Catalogue.ById(Int(form, "build_id")) ?? throw new RefusalException("商品不存在");
            (int x, int y) = Pos(form["position"]);
            CheckPlace(u, item, x, y);
            if (!item.IsDecoration && u.Count(item) >= item.MaxNum)
            {
                throw new RefusalException("已达到购买上限");
            }
            int price = ActivityOn(now) && item == _discountItem ? DiscountPrice() : item.Price;
            if (u.Stones < price)
            {
                throw new RefusalException("魔法水晶不足");
            }
            u.Stones -= price;
            UserBuilding b = Place(u, item, x, y, now);
            return Reply.Ok(Shapes.BuyComplete(b, u));
        }

        /// <summary>build/complete: finishes a building (timer not enforced) and awards xp and people.</summary>
        public JsonObject CompleteBuild(NameValueCollection form)
        {
            User u = UserOf(form);
            UserBuilding b = BuildingOf(u, form);
            if (b.Completed)
            {
                throw new RefusalException("建筑已经完工");
            }
            b.Completed = true;
            u.Exp += b.Item.XpGet;
            return Reply.Ok(new JsonObject
            {
                ["people_num"] = b.Item.PeopleAt(b.Level),
                ["xp_get"] = b.Item.XpGet,
                ["user_build_id"] = b.Id,
            });
        }

        /// <summary>build/upgrade: pays one level; the base camp also gives its level reward.</summary>
        public JsonObject UpgradeBuild(NameValueCollection form)
        {
            User u = UserOf(form);
            UserBuilding b = BuildingOf(u, form);
            int buildIndex = Int(form, "build_index");
            CatalogueItem item = b.Item;
            int cost = item.UpgradeCost(b.Level);
            string refusal = u.UpgradeRefusal(b);
            if (refusal != null)
            {
                throw new RefusalException(refusal);
            }
            int xp = item.UpgradeXp(b.Level);
            int people = item.UpgradePeople(b.Level);
            u.Stones -= cost;
            u.Exp += xp;
            b.Level++;
            if (item.IsBaseCamp)
            {
                u.Credit(Catalogue.Camp(b.Level).MagicStoneReward);
            }
            return Reply.Ok(new JsonObject
            {
                ["magic_stone_available"] = u.Stones.ToString(),
                ["magic_exp"] = xp,
                ["build_index"] = buildIndex,
                ["magic_stone_reward"] = cost,
                ["people_num"] = people,
                ["up_level"] = Shapes.CampUpgrade(Catalogue.Camp(u.CampLevel)),
            });
        }

        /// <summary>build/move: re-anchors a building (same position is fine).</summary>
        public JsonObject MoveBuild(NameValueCollection form)
        {
            User u = UserOf(form);
            UserBuilding b = BuildingOf(u, form);
            (int x, int y) = Pos(form["position"]);
            if (b.X != x || b.Y != y)
            {
                CheckTile(u, x, y);
                b.X = x;
                b.Y = y;
            }
            return Reply.Ok();
        }

        /// <summary>build/detail: BuildDetail (details, upgrade and sale panels).</summary>
        public JsonObject BuildDetail(NameValueCollection form)
        {
            User u = UserOf(form);
            return Reply.Ok(Shapes.BuildDetail(u, BuildingOf(u, form), Now()));
        }

        /// <summary>build/sale: sells a building for its sell value.</summary>
        public JsonObject SaleBuild(NameValueCollection form)
        {
            User u = UserOf(form);
            UserBuilding b = BuildingOf(u, form);
            if (b.Item.IsBaseCamp)
            {
                throw new RefusalException("大本营不能出售");
            }
            u.Credit(b.Item.SellValue(b.Level));
            u.Buildings.Remove(b);
            return Reply.Ok(new JsonObject { ["magic_stone_available"] = u.Stones.ToString() });
        }

        /// <summary>build/produce: collects the base camp crystals (timer not enforced).</summary>
        public JsonObject ReceiveProduce(NameValueCollection form)
        {
            User u = UserOf(form);
            UserBuilding camp = u.BaseCamp ?? throw new RefusalException("没有大本营");
            CampLevel row = Catalogue.Camp(camp.Level);
            u.Credit(row.ProduceMagicStone);
            camp.ProduceNext = Now() + row.ProduceTime;
            return Reply.Ok(new JsonObject
            {
                ["magic_stone_available"] = u.Stones.ToString(),
                ["produce_remain_time"] = row.ProduceTime,
            });
        }

        // ---------------------------------------------------------------- 背包

        /// <summary>bag/list: the bag grouped by mark.</summary>
        public JsonObject MyBag(NameValueCollection form)
        {
            return Reply.Ok(Shapes.Bag(UserOf(form)));
        }

        /// <summary>bag/put: places a bag object on the map for free.</summary>
        public JsonObject PutBagBuild(NameValueCollection form)
        {
            User u = UserOf(form);
            int objId = Int(form, "obj_id");
            BagEntry entry = u.Bag.Find(e => e.ObjId == objId) ?? throw new RefusalException("背包里没有这个物品");
            (int x, int y) = Pos(form["extra"]);
            CheckPlace(u, entry.Item, x, y);
            u.Bag.Remove(entry);
            UserBuilding b = Place(u, entry.Item, x, y, Now());
            return Reply.Ok(Shapes.BuyComplete(b, u));
        }

        // ---------------------------------------------------------------- 内部

        /// <summary>The user named by the form's uid; an unknown uid becomes a new player.</summary>
        private User UserOf(NameValueCollection form)
        {
            int uid = Int(form, "uid");
            if (!_users.TryGetValue(uid, out User u))
            {
                u = NewUser(uid, Now());
            }
            return u;
        }

        private User NewUser(int uid, long now)
        {
            User u = new User { Uid = uid, Nickname = "玩家" + uid, CreateTime = now };
            u.Credit(StartStones);
            u.Tiles.AddRange(_map.InitialTiles);
            Place(u, Catalogue.ByMark("baseCamp"), _campAnchor.X, _campAnchor.Y, now).Completed = true;
            _users.Add(uid, u);
            return u;
        }

        /// <summary>uid 1: tutorial done, base camp level 2, four buildings, four bag objects (one still locked).</summary>
        private void SeedDebugUser(long now)
        {
            User u = NewUser(1, now);
            u.Step = FinalStep;
            u.Credit(5000 - u.Stones);
            u.Exp = 350;
            UserBuilding camp = u.BaseCamp;
            camp.Level = 2;
            camp.ProduceNext = now + 20;
            Place(u, Catalogue.ByMark("mushroomHouse"), -3, 7, now).Completed = true;
            Place(u, Catalogue.ByMark("policeOffice"), 1, 3, now).Completed = true;
            Place(u, Catalogue.ByMark("woodHouse"), 2, 8, now).Completed = true;
            Place(u, Catalogue.ByMark("fountain"), -1, 8, now).Completed = true;
            foreach (string mark in new[] { "lampHigh", "lampHigh", "woodHouse", "starPlant" })
            {
                u.Bag.Add(new BagEntry { ObjId = _nextObjId++, ObjType = 1, Item = Catalogue.ByMark(mark) });
            }
        }

        /// <summary>Creates a building: house/community under construction, decoration finished at once.</summary>
        private UserBuilding Place(User u, CatalogueItem item, int x, int y, long now)
        {
            UserBuilding b = new UserBuilding
            {
                Id = _nextBuildId++,
                Item = item,
                X = x,
                Y = y,
                CreateTime = now,
                BuildStart = now,
                BuildEnd = item.IsDecoration || item.IsBaseCamp ? now : now + item.BuildTime,
                ProduceNext = now + Catalogue.ProduceTime,
            };
            u.Buildings.Add(b);
            return b;
        }

        /// <summary>Refuses a tile that is locked or already anchors a building, a locked item or a second base camp.</summary>
        private static void CheckPlace(User u, CatalogueItem item, int x, int y)
        {
            CheckTile(u, x, y);
            if (u.IsLock(item) == 1)
            {
                throw new RefusalException("大本营等级不足");
            }
            if (item.IsBaseCamp && u.BaseCamp != null)
            {
                throw new RefusalException("大本营只能有一个");
            }
        }

        private static void CheckTile(User u, int x, int y)
        {
            if (!u.Tiles.Contains((x, y)))
            {
                throw new RefusalException("该位置还没有解锁");
            }
            if (u.BuildingAt(x, y) != null)
            {
                throw new RefusalException("该位置已有建筑");
            }
        }

        private static UserBuilding BuildingOf(User u, NameValueCollection form)
        {
            return u.Building(Int(form, "user_build_id")) ?? throw new RefusalException("建筑不存在");
        }

        private bool ActivityOn(long now)
        {
            return _options.Activity && now < _activityEnd;
        }

        private int DiscountPrice()
        {
            return _discountItem.Price * 2 / 3;
        }

        private static int Int(NameValueCollection form, string name)
        {
            if (!int.TryParse(form[name], out int value))
            {
                throw new RefusalException("参数错误：" + name);
            }
            return value;
        }

        /// <summary>Parses "x,y".</summary>
        private static (int X, int Y) Pos(string text)
        {
            string[] parts = (text ?? "").Split(',');
            if (parts.Length != 2 || !int.TryParse(parts[0], out int x) || !int.TryParse(parts[1], out int y))
            {
                throw new RefusalException("参数错误：位置");
            }
            return (x, y);
        }
    }
}
