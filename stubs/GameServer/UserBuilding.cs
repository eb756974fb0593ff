// Stand-in for the game server: one building a user placed on the map (anchor tile only).
namespace GameServer
{
    /// <summary>
    /// A placed building; its map status is derived from <see cref="Completed"/> and the build end time.
    /// </summary>
    public sealed class UserBuilding
    {
        // EBuildingStatus 数值，客户端直接强转
        public const int StatusNormal = 0;
        public const int StatusBuilding = 1;
        public const int StatusFinished = 2;
        public const int StatusUpgrade = 3;

        public int Id;
        public CatalogueItem Item;
        public int X;
        public int Y;
        public int Level = 1;
        /// <summary>CompleteBuild was granted (or the building was seeded ready).</summary>
        public bool Completed;
        public long CreateTime;
        public long BuildStart;
        public long BuildEnd;
        /// <summary>Base camp only: when the next produce is ready.</summary>
        public long ProduceNext;

        /// <summary>EBuildingStatus number at <paramref name="now"/>.</summary>
        public int StatusAt(long now)
        {
            if (Completed)
            {
                return StatusNormal;
            }
            return now < BuildEnd ? StatusBuilding : StatusFinished;
        }
    }
}
