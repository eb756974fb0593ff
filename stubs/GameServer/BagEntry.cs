// Stand-in for the game server: one object waiting in a user's bag.
namespace GameServer
{
    /// <summary>
    /// A bag object; MyBag groups these by mark.
    /// </summary>
    public sealed class BagEntry
    {
        public int ObjId;
        public int ObjType;
        public CatalogueItem Item;
    }
}
