// Stand-in for the game server: the static game tables (buildings, camp levels, land prices, experience).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>
    /// Static tables shared by all users; placeholder numbers.
    /// </summary>
    public static class Catalogue
    {
        public const int ProduceTime = 60;
        public const int MaxPlayerLevel = 30;

        /// <summary>Buildings 1..32 in id order.</summary>
        public static readonly List<CatalogueItem> Items = new List<CatalogueItem>();

        /// <summary>Base camp levels 1..10 (index = level - 1).</summary>
        public static readonly List<CampLevel> CampLevels = new List<CampLevel>();

        /// <summary>16 land prices, unlock_land_num 0..15.</summary>
        public static readonly List<UnlockRow> UnlockRows = new List<UnlockRow>();

        private static readonly string[] _magicNames = { "见习魔法师", "初级魔法师", "中级魔法师", "高级魔法师", "大魔法师" };

        static Catalogue()
        {
            // 房屋：id, mark, 类型, 名称, 解锁等级, 价格, 经验, 人口, 建造秒数, 描述
            Add(1, "mushroomHouse", "house", "蘑菇屋", 1, 200, 20, 5, 10, "圆圆的蘑菇屋，住着爱笑的小精灵。");
            Add(2, "bambooHouse", "house", "竹屋", 2, 260, 25, 6, 12, "清凉的竹屋，夏天住着最舒服。");
            Add(3, "beeHouse", "house", "蜂屋", 2, 320, 30, 7, 14, "甜甜的蜂屋，总是飘着蜂蜜香。");
            Add(4, "mapleHouse", "house", "枫叶屋", 3, 380, 35, 8, 16, "红红的枫叶屋，秋天最好看。");
            Add(5, "pineappleHouse", "house", "菠萝屋", 3, 440, 40, 9, 18, "黄澄澄的菠萝屋，热闹又可爱。");
            Add(6, "pumpkinHouse", "house", "南瓜屋", 4, 500, 45, 10, 20, "胖胖的南瓜屋，冬暖夏凉。");
            Add(7, "roseHouse", "house", "玫瑰屋", 4, 560, 50, 11, 22, "开满玫瑰的小屋，浪漫又温馨。");
            Add(8, "strawberryHouse", "house", "草莓屋", 5, 620, 55, 12, 24, "红彤彤的草莓屋，人人都喜欢。");
            Add(9, "woodHouse", "house", "木屋", 1, 240, 22, 5, 12, "结实的小木屋，安心的家。");
            Add(10, "summerCakeHouse", "house", "夏日蛋糕屋", 5, 800, 60, 14, 30, "像蛋糕一样的夏日小屋。");
            // 社区建筑（含大本营）
            Add(11, "baseCamp", "building", "基地", 1, 1000, 50, 10, 30, "魔法小镇的大本营，会持续产出魔法水晶。");
            Add(12, "policeOffice", "building", "警察局", 1, 500, 40, 8, 20, "守护小镇平安的警察局。");
            Add(13, "postOffice", "building", "邮政局", 2, 650, 50, 10, 22, "寄信收包裹都来邮政局。");
            Add(14, "school", "building", "学校", 2, 800, 60, 12, 25, "小朋友们读书学习的地方。");
            Add(15, "superMarket", "building", "超市", 3, 950, 70, 14, 28, "日用品应有尽有的超市。");
            Add(16, "cinema", "building", "电影城", 3, 1100, 80, 16, 30, "周末一起来看电影吧。");
            Add(17, "iceCreamFactory", "building", "冰淇淋工厂", 4, 1300, 90, 18, 32, "每天生产美味的冰淇淋。");
            Add(18, "ferrisWheel", "building", "摩天轮", 4, 1500, 100, 20, 35, "坐上摩天轮看整个小镇。");
            Add(19, "summerJuiceShop", "building", "饮料屋", 5, 1700, 110, 22, 38, "清爽的果汁饮料屋。");
            Add(20, "summerColorfulPool", "building", "夏日泳池", 5, 2000, 120, 25, 40, "五彩缤纷的夏日泳池。");
            // 装饰
            Add(21, "summerColorfulSlide", "decoration", "夏日滑梯", 5, 300, 30, 0, 0, "彩色的夏日滑梯。");
            Add(22, "telephoneBooth", "decoration", "电话亭", 2, 120, 12, 0, 0, "街角的小电话亭。");
            Add(23, "fountain", "decoration", "喷泉", 1, 150, 15, 0, 0, "叮咚作响的小喷泉。");
            Add(24, "lampFlower", "decoration", "路灯花", 2, 80, 8, 0, 0, "会发光的路灯花。");
            Add(25, "lampHigh", "decoration", "高路灯", 1, 60, 6, 0, 0, "照亮街道的高路灯。");
            Add(26, "lampLow", "decoration", "矮路灯", 1, 50, 5, 0, 0, "小巧的矮路灯。");
            Add(27, "lovePlant", "decoration", "爱心花", 2, 90, 9, 0, 0, "开成爱心形状的花。");
            Add(28, "peonyFlower", "decoration", "牡丹花", 3, 100, 10, 0, 0, "雍容华贵的牡丹花。");
            Add(29, "pinkCandyTree", "decoration", "糖果树", 3, 180, 18, 0, 0, "结满粉色糖果的树。");
            Add(30, "QStatue", "decoration", "Q版雕像", 4, 250, 25, 0, 0, "可爱的Q版雕像。");
            Add(31, "roadTile", "decoration", "路砖", 1, 50, 5, 0, 0, "铺在路上的小路砖。");
            Add(32, "starPlant", "decoration", "星星花", 4, 200, 20, 0, 0, "闪闪发亮的星星花。");

            for (int level = 1; level <= 10; level++)
            {
                CampLevels.Add(new CampLevel
                {
                    Level = level,
                    UnlockContent = string.Join(",", Items.Where(i => i.UnlockCampLevel == level).Select(i => i.Mark)),
                    MagicStoneReward = 100 * level,
                    PeopleMax = 30 * level,
                    ProduceMagicStone = 10 + 10 * level,
                    ProduceTime = ProduceTime,
                });
            }

            for (int n = 0; n < 16; n++)
            {
                UnlockRows.Add(new UnlockRow { Id = n + 1, UnlockLandNum = n, PeopleNum = 10 * n, MagicStoneCost = 100 + 100 * n });
            }
        }

        /// <summary>Item by id, or null.</summary>
        public static CatalogueItem ById(int id)
        {
            return Items.Find(i => i.Id == id);
        }

        /// <summary>Item by mark, or null.</summary>
        public static CatalogueItem ByMark(string mark)
        {
            return Items.Find(i => i.Mark == mark);
        }

        /// <summary>Row of a camp level (clamped to 1..10).</summary>
        public static CampLevel Camp(int level)
        {
            return CampLevels[Math.Clamp(level, 1, CampLevels.Count) - 1];
        }

        /// <summary>Land price when <paramref name="unlockedCount"/> maps are unlocked (clamped to row 15).</summary>
        public static UnlockRow Unlock(int unlockedCount)
        {
            return UnlockRows[Math.Clamp(unlockedCount, 0, UnlockRows.Count - 1)];
        }

        /// <summary>Experience needed to go from <paramref name="level"/> to the next player level.</summary>
        public static int ExpNeed(int level)
        {
            return 100 * level;
        }

        /// <summary>Player level and the experience inside it from the total experience.</summary>
        public static int LevelOf(int totalExp, out int expNow)
        {
            int level = 1;
            expNow = totalExp;
            while (level < MaxPlayerLevel && expNow >= ExpNeed(level))
            {
                expNow -= ExpNeed(level);
                level++;
            }
            return level;
        }

        /// <summary>Title of a player level.</summary>
        public static string MagicName(int level)
        {
            return _magicNames[Math.Clamp((level - 1) / 2, 0, _magicNames.Length - 1)];
        }

        /// <summary>Adds an item; max_num / max_level follow from the type (base camp: one, up to level 10).</summary>
        private static void Add(int id, string mark, string type, string name, int unlock, int price, int xp, int people, int buildTime, string description)
        {
            bool decoration = type == "decoration";
            bool baseCamp = mark == "baseCamp";
            Items.Add(new CatalogueItem
            {
                Id = id,
                Mark = mark,
                Type = type,
                Name = name,
                Description = description,
                UnlockCampLevel = unlock,
                Price = price,
                XpGet = xp,
                PeopleGet = people,
                BuildTime = buildTime,
                MaxNum = decoration ? 99 : baseCamp ? 1 : 5,
                MaxLevel = decoration ? 1 : baseCamp ? 10 : 5,
            });
        }
    }
}
