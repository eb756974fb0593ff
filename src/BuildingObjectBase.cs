/*
 * Holds the state shared by every building kind: identity (Index, Mark, and the name and
 * description looked up from Mark), positions on the tile map, status, server ids, completion
 * data, and references to helper components and UI. InitPos is the last committed cell and
 * CurrentPos is the candidate cell during a move; Init sets both to the same cell. Assigning
 * Status refreshes the status component, and Manager stays null until Init is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public abstract class BuildingObjectBase : ObjectBase
{
    [SerializeField]
    protected EBuildings _mark = EBuildings.baseCamp;
    [SerializeField]
    protected string _describe = string.Empty;
    [SerializeField]
    protected string _name = string.Empty;
    [SerializeField]
    protected Vector3Int _initPos = Vector3Int.zero;
    [SerializeField]
    private Vector3Int _currentPos = Vector3Int.zero;
    [SerializeField]
    private EBuildingStatus _status = EBuildingStatus.Normal;

    [SerializeField]
    private List<LevelPositionData> _levelPosition = new List<LevelPositionData>();

    [SerializeField]
    protected int _index;
    public int Index
    {
        get { return _index; }
        protected set { _index = value; }
    }
    public EBuildings Mark
    {
        get { return _mark; }
        protected set { _mark = value; }
    }
    public string Describe
    {
        get { return _describe; }
    }
    public string Name
    {
        get { return _name; }
    }

    public Vector3Int InitPos
    {
        get { return _initPos; }
        protected set { _initPos = value; }
    }
    public Vector3Int CurrentPos
    {
        get { return _currentPos; }
        protected set { _currentPos = value; }
    }

    public EBuildingStatus Status
    {
        get { return _status; }
        set 
        { 
            // Every assignment, even of the same value, calls ob_Status.Show, so ob_Status must be
            // set before Status is first written.
            _status = value;
            ob_Status.Show();
        }
    }

    [SerializeField]
    private int _userBuildID;
    public int UserBuildID
    {
        get { return _userBuildID; }
        set { _userBuildID = value; }
    }

    protected CompleteBuild _completeBuild;
    /// <summary>
    /// Only set through _completeBuild; derived classes read the completion data through this
    /// property.
    /// </summary>
    public CompleteBuild CompleteBuild
    {
        get { return _completeBuild; }
        private set { _completeBuild = value; }
    }

    [SerializeField]
    protected BuildingObjectArea ob_Area;
    [SerializeField]
    protected BuildingObjectStatus ob_Status;

    [SerializeField]
    protected ANIBuildingUpgrade ani_BuildingUpgrade;
    [SerializeField]
    protected GameObject ui_Info;
    [SerializeField]
    protected Text txt_InfoName;
    [SerializeField]
    protected Text txt_InfoLevel;
    [SerializeField]
    protected ANIMoFaLiFlying ani_MoFaLiFlying;
    [SerializeField]
    protected ANIRenKouFlying ani_RenKouFlying;

    [SerializeField]
    public ANIShuiJingFlying ani_ShuiJingFlying;

    //新手引导指针
    [SerializeField]
    private GameObject ani_DeicticHand;

    protected BuildingObjectManager _manager;
    public BuildingObjectManager Manager
    {
        get { return _manager; }
    }

    /// <summary>
    /// Levels start at 1: level 1 reads entry 0, and level 0 or a level past the end of the list
    /// gives null.
    /// </summary>
    public LevelPositionData LevelPosition(int level)
    {
        LevelPositionData result = null;
        int index = level - 1;
        if (index >= 0 && index < _levelPosition.Count)
        {
            result = _levelPosition[index];
        }
        if (result != null)
        {
            return result;
        }
        return null;
    }

    /// <summary>
    /// Name and description are filled from Mark through their out parameters. Without a manager,
    /// the transform is left where it is.
    /// </summary>
    public virtual void Init(BuildingObjectManager manager, int id, EBuildings mark, Vector3Int position)
    {
        _manager = manager;

        Index = id;
        Mark = mark;

        EBuildingsExtensions.GetInfo(Mark, out _name, out _describe);

        InitPos = position;
        CurrentPos = position;

        if (_manager != null)
        {
            Vector3 vNewPos = _manager.Tilemap.CellToWorld(position);
            gameObject.transform.position = new Vector3(vNewPos.x, vNewPos.y, 0);
        }
        //SortOrder设置根据Y轴来定
        SetBuildingSortOrder(position);

        //隐藏指引小手
        ShowDeicticHandAnimation(false);
    }

    public virtual void ShowDeicticHandAnimation(bool isShow)
    {
        if (ani_DeicticHand != null)
        {
            ani_DeicticHand.SetActive(isShow);
        }
    }

    public void SetGoPosZ(float z = 0)
    {
        // Only z changes; x and y are kept, and calling with no argument puts the object back at z
        // 0.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, z) ;
    }

    public virtual void Dispose()
    {

    }

    public virtual void SetPosition(int level)
    {
        // Copies the arrow and info placements stored for the given level; LevelPosition gives
        // null for a level with no entry.
        ani_BuildingUpgrade.gameObject.GetComponent<RectTransform>().Copy(LevelPosition(level).AniArrowPosition);
        ui_Info.GetComponent<Transform>().Copy(LevelPosition(level).InfoPosition);
    }

    /// <summary>
    /// 设置SortingOrder值
    /// </summary>
    /// <param name="pos"></param>
    public void SetBuildingSortOrder(Vector3Int pos)
    {
        // Pos is not used here. The call only reaches the manager's
        // SetBuildingTransformSiblingIndex, and nothing happens without a manager.
        if (_manager != null)
        {
            _manager.SetBuildingTransformSiblingIndex();
        }
    }

    /// <summary>
    /// Per-level anchor transforms for the arrow, the info panel, the timer and the produce UI,
    /// looked up by level minus one.
    /// </summary>
    [System.Serializable]
    public class LevelPositionData
    {
        [SerializeField] public RectTransform AniArrowPosition;
        [SerializeField] public Transform InfoPosition;
        [SerializeField] public RectTransform TimerProducePosition;
        [SerializeField] public Transform ProducePosition;
    }
}
