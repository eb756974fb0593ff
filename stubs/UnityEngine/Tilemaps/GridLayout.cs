// Stand-in for UnityEngine.GridLayout (Unity engine stand-in): a rectangular grid; cell (x,y) starts at world (x,y)
// times the cell size, from the object's position.
namespace UnityEngine
{
    /// <summary> 网格 </summary>
    public class GridLayout : Behaviour
    {
        [SerializeField]
        private Vector3 m_CellSize = new Vector3(1f, 1f, 0f);

        public Vector3 CellToWorld(Vector3Int cellPosition)
        {
            Vector3 origin = transform.position;
            return new Vector3(origin.x + cellPosition.x * m_CellSize.x, origin.y + cellPosition.y * m_CellSize.y, origin.z);
        }

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 origin = transform.position;
            return new Vector3Int(Mathf.FloorToInt((worldPosition.x - origin.x) / m_CellSize.x + 1e-4f), Mathf.FloorToInt((worldPosition.y - origin.y) / m_CellSize.y + 1e-4f), 0);
        }
    }
}
