// Stand-in for the game server: one land-expansion price row (UnlockConfig source).
namespace GameServer
{
    /// <summary>
    /// Price of the next land expansion when <see cref="UnlockLandNum"/> maps are already unlocked.
    /// </summary>
    public sealed class UnlockRow
    {
        public int Id;
        public int PeopleNum;
        public int UnlockLandNum;
        public int MagicStoneCost;
    }
}
