// Stand-in for the game server: one player's in-memory state.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// Crystals, experience, tutorial step, unlocked tiles, buildings and bag of one uid.
    /// </summary>
    public sealed class User
    {
        public int Uid;
        public string Nickname;
        public long CreateTime;
        public int Stones;
        /// <summary>All crystals ever received.</summary>
        public int StonesTotal;
        public int Exp;
        /// <summary>new_step_2: 0 not started, 1..15, 16 finished.</summary>
        public int Step;
        /// <summary>Unlocked tiles in unlock order.</summary>
        public readonly List<(int X, int Y)> Tiles = new List<(int X, int Y)>();
        public readonly List<int> UnlockedMapIds = new List<int>();
        public readonly List<UserBuilding> Buildings = new List<UserBuilding>();
        public readonly List<BagEntry> Bag = new List<BagEntry>();

        /// <summary>The base camp, or null.</summary>
        public UserBuilding BaseCamp => Buildings.Find(b => b.Item.IsBaseCamp);

        /// <summary>Level of the base camp (1 without one).</summary>
        public int CampLevel => BaseCamp?.Level ?? 1;

        /// <summary>Population = people of every completed building.</summary>
        public int People
        {
            get
            {
                int people = 0;
                foreach (UserBuilding b in Buildings)
                {
                    if (b.Completed)
                    {
                        people += b.Item.PeopleAt(b.Level);
                    }
                }
                return people;
            }
        }

        /// <summary>Adds crystals.</summary>
        public void Credit(int stones)
        {
            Stones += stones;
            StonesTotal += stones;
        }

        /// <summary>Building by user_build_id, or null.</summary>
        public UserBuilding Building(int id)
        {
            return Buildings.Find(b => b.Id == id);
        }

        /// <summary>Building anchored at the tile, or null.</summary>
        public UserBuilding BuildingAt(int x, int y)
        {
            return Buildings.Find(b => b.X == x && b.Y == y);
        }

        /// <summary>Number of buildings of this mark on the map.</summary>
        public int Count(CatalogueItem item)
        {
            return Buildings.FindAll(b => b.Item == item).Count;
        }

        /// <summary>Why <paramref name="b"/> cannot be upgraded now, or null when it can.</summary>
        public string UpgradeRefusal(UserBuilding b)
        {
            if (b.Level >= b.Item.MaxLevel)
            {
                return "已经是最高等级";
            }
            if (!b.Completed)
            {
                return "建筑还没有完工";
            }
            if (!b.Item.IsBaseCamp && b.Level >= CampLevel)
            {
                return "先去升级大本营的等级吧";
            }
            if (Stones < b.Item.UpgradeCost(b.Level))
            {
                return "魔法水晶不足";
            }
            return null;
        }

        /// <summary>1 if the item needs a higher base camp (1 = locked, as the client reads it).</summary>
        public int IsLock(CatalogueItem item)
        {
            return item.UnlockCampLevel > CampLevel ? 1 : 0;
        }
    }
}
