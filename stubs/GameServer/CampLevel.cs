// Stand-in for the game server: one base camp level row (CampUpgradeBuildInfo source).
namespace GameServer
{
    /// <summary>
    /// What a base camp level unlocks and produces.
    /// </summary>
    public sealed class CampLevel
    {
        public int Level;
        /// <summary>Comma list of marks unlocked at this level, "" if none.</summary>
        public string UnlockContent;
        public int MagicStoneReward;
        public int PeopleMax;
        /// <summary>Crystals per produce cycle.</summary>
        public int ProduceMagicStone;
        /// <summary>Seconds per produce cycle.</summary>
        public int ProduceTime;
    }
}
