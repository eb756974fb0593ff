/*
 * Places one building sprite on a tilemap cell and runs its unlock sequence. Init stores the
 * manager, the unlock map id and the cell. It then picks the sprite, sets the sorting depth,
 * decides whether the sale marker shows, and moves the object onto the cell. SetSROrder and
 * SetSale read LockMapID and InitPos, so those must be assigned first, as Init does. The unlock
 * sequence is a chain: OnAnimationStart_ExtendGround hides the marker and plays ani_kuodi. Its end
 * handler starts the flying effect and a sound, and OnAnimationEnd_MoFaLi refreshes user info and
 * removes this building from the map manager by its cell.
 */
using Candy;
using UnityEngine;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Debug = Candy.Debug;

public class BuildingMapObject : ObjectBase
{
    [SerializeField]
    protected int _index;// 序列

    [SerializeField]
    protected EBuildings _mark = EBuildings.baseCamp;// 建筑物标记

    [SerializeField]
    protected string _describe = string.Empty;// 建筑物简介

    [SerializeField]
    protected string _name = string.Empty;// 名称

    [SerializeField]
    protected Vector3Int _initPos = Vector3Int.zero;// 建筑物在地图 Tilemap 的坐标位置
    
    [SerializeField]
    private int _lockMapID = -1;// 解锁地图编号  

    [SerializeField]
    private GameObject ob_Sale;

    [SerializeField]
    private UIResourceDictionary resourceDictionary;

    [SerializeField]
    private SpriteRenderer ob_Build;

    [SerializeField]
    private ANIExtendGround ani_kuodi;

    [SerializeField]
    protected ANIMoFaLiFlying ani_MoFaLiFlying;

    protected MapObjectManager _manager;

    /// <summary>
    /// Holds the last IsCanShowSale result; SetSale copies it into the manager's Maps entry for
    /// this cell.
    /// </summary>
    public bool CanSale;
    
    // 序列
    public int Index { get => _index; protected set => _index = value; }
    
    // 标记
    public EBuildings Mark { get => _mark; protected set => _mark = value; }
    
    // 简介
    public string Describe => _describe;
    
    // 名称
    public string Name => _name;

    // 初始坐标位置
    public Vector3Int InitPos { get => _initPos; protected set => _initPos = value; }

    // 解锁地图ID
    public int LockMapID { get => _lockMapID; set => _lockMapID = value; }
    
    // 管理器
    public MapObjectManager Manager => _manager;
    
    // 初始化
    public void Init(MapObjectManager manager, int id, EMaps mark, Vector3Int position, int lockMapId)
    {
        this._manager = manager;
        LockMapID = lockMapId;
        InitPos = position;
        // The sprite is looked up by the unlock map id as text, so lockMapId 12 uses the entry
        // "12"; the as-cast yields null if that entry is not a Sprite.
        ob_Build.sprite = resourceDictionary.Resources[LockMapID.ToString()] as Sprite;

        SetSROrder();
        // SetSale reads Manager.Maps, so it relies on the manager stored above.
        SetSale();

        if (this._manager != null)
        {
            Vector3 pos = this._manager.Tilemap.CellToWorld(position);

            // CellToWorld gives the cell's world position; z is dropped here and then set to -2,
            // so the building sits at a fixed depth.
            this.gameObject.transform.position = new Vector3(pos.x, pos.y, 0);

            this.SetGoPosZ(-2);
        }

    }

    public void SetGoPosZ(float z)
    {
        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, z);
    }
    
    public void SetSale()
    {
        //<=9 显示扩地 
        CanSale = IsCanShowSale(LockMapID);
        
        ob_Sale.SetActive(IsCanShowSale(LockMapID));

        // Only cells already registered in the manager's Maps receive the flag; other cells are
        // left untouched.
        if (Manager.Maps.ContainsKey(InitPos))
        {
            Manager.Maps[InitPos].CanSale = CanSale;
        }
    }

    public void SetSROrder()
    {
        if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(InitPos))
        {
            this.ob_Build.sortingOrder = ReadTemplate.getInstance().AllTmxInfoDic[InitPos].TmxDeep;
            // The marker is drawn one order above the building, so a TmxDeep of 7 gives the
            // building 7 and the marker 8.
            this.ob_Sale.GetComponent<SpriteRenderer>().sortingOrder = ReadTemplate.getInstance().AllTmxInfoDic[InitPos].TmxDeep + 1;
        }
        else
        {
            // Cells missing from the depth table keep whatever sorting orders the renderers
            // already had.
            Debug.Log("不在深度字典中："+ InitPos);
        }

        
    }

    public void Dispose()
    {
        
    }

    // 是否显示扩地按钮
    public bool IsCanShowSale(int id)
    {
        //这个是给地图ID的
        switch (id)
        {
            //ID小于等于9是固定位置，可以直接解锁
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                return true;
            //这些ID需要解锁条件
            case 10:    //4、12
                // Ids 10 to 16 show the marker once any one of their listed map ids is in
                // CommData.UnlockedTmxMapId. For example, id 12 turns true as soon as 5 is
                // unlocked, even if 10, 11 and 13 are not.
                if(CommData.UnlockedTmxMapId.Contains(4) 
                    || CommData.UnlockedTmxMapId.Contains(12))
                {
                    return true;
                }
                else { return false; }
            case 11:    //12
                if (CommData.UnlockedTmxMapId.Contains(12))
                {
                    return true;
                }
                else { return false; }
            case 12:    //10、5、11、13
                if (CommData.UnlockedTmxMapId.Contains(10)
                    || CommData.UnlockedTmxMapId.Contains(5)
                    || CommData.UnlockedTmxMapId.Contains(11)
                    || CommData.UnlockedTmxMapId.Contains(13))
                {
                    return true;
                }
                else { return false; }
            case 13:    //12、16
                if (CommData.UnlockedTmxMapId.Contains(12)
                    || CommData.UnlockedTmxMapId.Contains(16))
                {
                    return true;
                }
                else { return false; }
            case 14:    //16
                if (CommData.UnlockedTmxMapId.Contains(16))
                {
                    return true;
                }
                else { return false; }
            case 15:    //6、16
                if (CommData.UnlockedTmxMapId.Contains(6)
                    || CommData.UnlockedTmxMapId.Contains(16))
                {
                    return true;
                }
                else { return false; }
            case 16:    //5、14、13、15
                if (CommData.UnlockedTmxMapId.Contains(5)
                    || CommData.UnlockedTmxMapId.Contains(14)
                    || CommData.UnlockedTmxMapId.Contains(13)
                    || CommData.UnlockedTmxMapId.Contains(15))
                {
                    return true;
                }
                else { return false; }
            // Any id outside 1 to 16, including the default -1, hides the marker.
            default:
                return false;
        }


    }
    
    // 动画开始
    public void OnAnimationStart_ExtendGround()
    {
        // The marker is hidden before the ground animation starts, so it is not visible while the
        // animation plays.
        this.ob_Sale.SetActive(false);

        this.ani_kuodi.gameObject.SetActive(true);
        
        this.ani_kuodi.Play(false);
    }

    // 动画结束
    public void OnAnimationEnd_ExtendGround()
    {
        OnAnimationStart_MoFaLi();
    }

    // 魔法粒子动画开始
    public void OnAnimationStart_MoFaLi()
    {
        // In AssetBundles mode the clip loads in a coroutine, so the sound may start after the
        // flying effect; in Resources mode it plays before the effect starts.
        Singleton<ResourcesManager>.Instance.Loading<AudioClip>($"Audio/GameSounds/sou_ReceiveRewards",
        (o) =>
        {
            Singleton<AudioManager>.Instance.PlayMultipleSound(o);
        });

        this.ani_MoFaLiFlying.gameObject.SetActive(true);
        this.ani_MoFaLiFlying.Play(MonoSingleton<UISystemMain>.Instance.UIMainInfo.ExperiencePosition);
    }

    // 魔法粒子动画结束
    public void OnAnimationEnd_MoFaLi()
    {
        this.ani_MoFaLiFlying.gameObject.SetActive(false);
        this.ani_MoFaLiFlying.Stop();

        // User info is requested before removal, and the building is removed through the
        // MapObjectManager singleton rather than through the stored _manager.
        Singleton<HttpMessage>.Instance.GetUserInfo();

        MonoSingleton<MapObjectManager>.Instance.Remove(InitPos);
    }
}
