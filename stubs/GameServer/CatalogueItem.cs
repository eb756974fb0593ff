// Stand-in for the game server: one static building of the shop catalogue (ShopProperty source).
namespace GameServer
{
    /// <summary>
    /// A catalogue entry shared by all users; per-level numbers grow with the level.
    /// </summary>
    public sealed class CatalogueItem
    {
        public int Id;
        public string Mark;
        /// <summary>"house", "building" or "decoration".</summary>
        public string Type;
        public string Name;
        public string Description;
        public int UnlockCampLevel;
        public int Price;
        public int XpGet;
        public int PeopleGet;
        /// <summary>Seconds.</summary>
        public int BuildTime;
        public int MaxNum;
        public int MaxLevel;

        /// <summary>True for the base camp.</summary>
        public bool IsBaseCamp => Mark == "baseCamp";

        /// <summary>True for decorations (1x1, no people, built at once).</summary>
        public bool IsDecoration => Type == "decoration";

        /// <summary>Crystals to go from <paramref name="level"/> to level+1 (0 at max level).</summary>
        public int UpgradeCost(int level)
        {
            return level >= MaxLevel ? 0 : Price * level;
        }

        /// <summary>Experience gained by the upgrade from <paramref name="level"/>.</summary>
        public int UpgradeXp(int level)
        {
            return level >= MaxLevel ? 0 : XpGet * level + 10;
        }

        /// <summary>People gained by the upgrade from <paramref name="level"/>.</summary>
        public int UpgradePeople(int level)
        {
            return level >= MaxLevel ? 0 : (PeopleGet + 1) / 2 * level;
        }

        /// <summary>People a completed building of this level gives.</summary>
        public int PeopleAt(int level)
        {
            int people = PeopleGet;
            for (int l = 1; l < level; l++)
            {
                people += UpgradePeople(l);
            }
            return people;
        }

        /// <summary>Crystals returned when a building of this level is sold.</summary>
        public int SellValue(int level)
        {
            return Price * (level + 1) / 4;
        }
    }
}
