/*
 * A Unity singleton that owns the clickable locked-land objects placed on a tilemap. On Start it
 * subscribes to HttpMessage events and loads the locked-plant prefab into a cache. Once the prefab
 * is loaded, and on every buildings-refresh event, it destroys the current objects and creates one
 * per entry in ReadTemplate's magic-tree table, keyed by tile cell. A tap maps the screen point to
 * a cell. If that cell's land is still locked, the tap selects the matching object and opens
 * either the land-extension panel or a failure tip.
 */
using System.Collections.Generic;
using Candy;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Tilemaps;
using Debug = Candy.Debug;

public class MapObjectManager : MonoSingleton<MapObjectManager>
{
    /// <summary>
    /// Used in OnGestureTap to turn world points into cell coordinates.
    /// </summary>
    [SerializeField] private Tilemap _tilemap;
    public Tilemap Tilemap => _tilemap;
    
    /// <summary>
    /// All instantiated map objects are parented here.
    /// </summary>
    [SerializeField]private Transform _objectsParent;
    
    /// <summary>
    /// 地图内的所有建筑字典
    /// </summary>
    public Dictionary<Vector3Int, BuildingMapObject> Maps => _maps;

    /// <summary>
    /// Prefab cache filled by LoadingResources and read by OnObjectCreate; an EMaps value with no
    /// entry here cannot be spawned.
    /// </summary>
    private Dictionary<EMaps, BuildingMapObject> _resourcesMaps = new Dictionary<EMaps, BuildingMapObject>();
    
    /// <summary>
    /// Live objects keyed by cell, at most one per cell; Remove and Clear dispose and destroy what
    /// they drop from it.
    /// </summary>
    private Dictionary<Vector3Int, BuildingMapObject> _maps = new Dictionary<Vector3Int, BuildingMapObject>();

    /// <summary>
    /// Set by OnGestureTap to the object whose locked land was last tapped, for use by other
    /// panels.
    /// </summary>
    public BuildingMapObject CurrentSelectLockedMap = null;

    #region Init

    public override void OnCreate()
    {
        base.OnCreate();
    }

    /// <summary>
    /// Listeners are added before loading starts, so refresh events raised during the load are also
    /// received.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        AddEventListener();
        LoadingResources(()=>
        {
            Debug.Log("场景资源加载完成！",Color.magenta,true);
            OnRefreshBuildings();
        });
        
    }

    public override void OnRefresh()
    {
        base.OnRefresh();
    }

    public override void OnDispose()
    {
        RemoveEventListener();
        base.OnDispose();
    }

    #endregion

    #region MonoBehaviour

    private void Start()
    {
        OnInit();
    }

    private void Update()
    {
        // Runs every frame, though OnRefresh adds nothing beyond the base call.
        OnRefresh();
    }

    private void OnDestroy()
    {
        OnDispose();
    }
    #endregion

    #region Map

    public void Add(Vector3Int key, BuildingMapObject item)
    {
        // Dictionary.Add throws if the cell is already taken, so callers check ContainsKey first,
        // as OnObjectCreate does.
        _maps.Add(key, item);
    }
    
    
    
    /// <summary>
    /// A missing key is ignored; a present key has its object disposed and destroyed before the
    /// entry is dropped.
    /// </summary>
    public void Remove(Vector3Int key)
    {
        if (_maps.ContainsKey(key))
        {
            var map = _maps[key];
            if (map != null)
            {
                map.Dispose();
                Destroy(map.gameObject);
            }
            _maps.Remove(key);
        }
    }

    public void Clear()
    {
        // Entries with a null value are skipped, but every key is still removed by the Clear call
        // after the loop.
        foreach (var map in _maps)
        {
            var value = map.Value;
            if (value != null)
            {
                value.Dispose();
                Destroy(value.gameObject);
            }
        }
        _maps.Clear();
    }
    
    private void AddEventListener()
    {
        // Skipping when HttpMessage does not exist yet means no events are received in that case.
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshDataReadyEvent += OnRefreshDataReady;
            Singleton<HttpMessage>.Instance.OnRefreshBuildingsEvent += OnRefreshBuildings;
        }
    }

    private void RemoveEventListener()
    {
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshDataReadyEvent -= OnRefreshDataReady;
            Singleton<HttpMessage>.Instance.OnRefreshBuildingsEvent -= OnRefreshBuildings;
        }
    }
    

    void LoadingResources(System.Action finishCallback)
    {
        // The finish callback fires only when the cache size equals this count. For example, if
        // EBuildings has 2 values, total is 1, and the single lockedPlant load completes it.
        var total = System.Enum.GetValues(typeof(EBuildings)).Length - 1;
        
        
        // The path is built from the enum name with its first letter upper-cased, after the "om_"
        // prefix.
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Maps/om_"+EMaps.lockedPlant.ToString().UpperCaseFirstCharacter(), o =>
        {
            var map = o.GetComponent<BuildingMapObject>();
            if (map != null)
            {
                // Dictionary.Add throws if lockedPlant is already cached, so this load runs only
                // once.
                _resourcesMaps.Add(EMaps.lockedPlant, map);
                
                if (_resourcesMaps.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        
       
    }
    
    private void OnRefreshDataReady()
    {
        Debug.Log("数据准备完毕！MapObjectManager",Color.red);
        // Once data is ready, the map layout and the unlock settings are requested; the rebuild
        // itself arrives later through OnRefreshBuildingsEvent.
        Singleton<HttpMessage>.Instance.GetInitTmxInfo();
        Singleton<HttpMessage>.Instance.UnlockConfig();

    }

    private void OnRefreshBuildings()
    {
        // Clearing first makes a refresh a full rebuild, so cells from an older layout do not
        // linger.
        Clear();
        foreach (var cell in ReadTemplate.getInstance().MagicTreesTmxInfoDic)
        {
            OnObjectCreate(EMaps.lockedPlant,cell.Value.TmxPosition,cell.Value.LockMapId);
        }
        
    }
    #endregion

    #region create map

    void OnObjectCreate(EMaps mark, Vector3Int initPos, int lockedMapId = -1)
    {
        if (!_resourcesMaps.ContainsKey(mark))
        {
            return;
        }

        BuildingMapObject prefab = null;
        _resourcesMaps.TryGetValue(mark, out prefab);

        // The variable now holds the new scene clone, not the cached prefab.
        prefab = Instantiate(prefab);
        if (prefab != null)
        {
            // The index becomes part of the clone's name and is passed to Init.
            var buildingId = Tools.GetBuildIndex();
            prefab.name = $"ob_{mark.ToString().UpperCaseFirstCharacter()}{buildingId}";
            prefab.gameObject.transform.SetParent(_objectsParent);
            prefab.Init(this,buildingId,mark,initPos,lockedMapId);
            
            
            // A clone is registered only if its cell is free, so the first object created for a
            // cell keeps it.
            if (!_maps.ContainsKey(initPos))
            {
                Add(initPos,prefab);    
            }
            
            
        }
        
    }
    #endregion

    #region interaction

    public void OnGestureTap(Gesture gesture)
    {
        // Taps are ignored while a building is being edited or placed, so land selection does not
        // interfere with those modes.
        if (MonoSingleton<BuildingObjectManager>.Instance.CurrentEditBuilding != null)
        {
            return;
        }
        
        if (MonoSingleton<BuildingObjectManager>.Instance.CurrentSpawnBuilding != null)
        {
            return;
        }
        Debug.Log("OnGestureTap");
        var pos = Tilemap.WorldToCell(MonoSingleton<CameraController>.Instance.MainCamera.ScreenToWorldPoint(gesture.position));
        // Z is reset to 0 so the key ignores the depth produced by the camera projection and
        // matches cells stored with z 0.
        pos = new Vector3Int(pos.x,pos.y,0);

        if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(pos))
        {
            TmxInfo tmxInfo;
            ReadTemplate.getInstance().AllTmxInfoDic.TryGetValue(pos, out tmxInfo);
            // Only locked land reacts; taps on unlocked or unknown cells do nothing.
            if (!tmxInfo.TmxUnLock)
            {
                foreach (var item in ReadTemplate.getInstance().MagicTreesTmxInfoDic)
                {
                    // The tapped cell is matched to its magic-tree entry through the shared
                    // LockMapId, since the object is stored at that entry's position, not at the
                    // tapped cell.
                    if (item.Value.LockMapId == tmxInfo.LockMapId)
                    {
                        //地块物体还没有创建
                        if (!Maps.ContainsKey(item.Value.TmxPosition))
                        {
                            return;
                        }
                        CurrentSelectLockedMap = Maps[item.Value.TmxPosition];
                        var map = CurrentSelectLockedMap;
                        Debug.Log(map.CanSale +"---"+map.LockMapID);
                        // CanSale decides whether the extension panel opens; otherwise the
                        // unlock-failed tip is shown.
                        if (map.CanSale)
                        {
                            Debug.Log("未解锁"+tmxInfo.TmxType+"---"+tmxInfo.LockMapId,Color.yellow);
                            MonoSingleton<UISystemMain>.Instance.UIExtendGroundPanel.Show(true);
                        }
                        else
                        {
                            if (MonoSingleton<UISystemMain>.Instance != null)
                            {
                                if (MonoSingleton<UISystemMain>.Instance.UIMessageTips != null)
                                {
                                    MonoSingleton<UISystemMain>.Instance.UIMessageTips.Show(true,ETipsContent.UnlockGroundFailed.GetContent());
                                }
                            }
                            
                        }
                        return;
                    }
                }
                
            }
            
        }
        
    }
    #endregion
    
}
