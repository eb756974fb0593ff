// Stand-in for UnityEngine.Tilemaps.Tilemap (Unity engine stand-in).
namespace UnityEngine.Tilemaps
{
    /// <summary> 瓦片地图 </summary>
    public sealed class Tilemap : GridLayout
    {
    }
}
