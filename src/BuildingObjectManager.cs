/*
 * Keeps the scene's live map buildings and routes touch gestures and server replies to them. On
 * start it subscribes to HttpMessage reply events and loads a prefab for each listed building type
 * into a template table. A shared counter holds back building creation until both that load and a
 * buildings-refresh event have arrived, in either order. Instances are cloned from the templates,
 * parented under one transform and stored in a dictionary keyed by their Index. Three shared
 * references (the building being edited, the one picked and the one just bought) decide how taps,
 * long taps, drags and the sale, buy, upgrade and build-complete replies act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Candy;
using HedgehogTeam.EasyTouch;
using Debug = Candy.Debug;

/// <summary>
/// 建筑事件处理类
/// </summary>
public class BuildingObjectManager : MonoSingleton<BuildingObjectManager>
{
    /// <summary>
    /// Grid used by OnObjectCreateInCameraCenter to turn the camera centre's world position into a
    /// cell for a newly bought building.
    /// </summary>
    [SerializeField]
    private Tilemap                                 _tilemap;
    /// <summary>
    /// Read-only access to the serialized tilemap, so other code can convert positions without
    /// being able to swap the grid.
    /// </summary>
    public Tilemap                                  Tilemap { get { return _tilemap; } }
    /// <summary>
    /// Parent transform that every building instantiated here, the air ship included, is attached
    /// to through SetParent.
    /// </summary>
    [SerializeField]
    private Transform                               _objectsParent;

    /// <summary>当前正在编辑的建筑物对象</summary>
    public BuildingObjectBase                       CurrentEditBuilding;
    /// <summary>当前选中的建筑物对象</summary>
    public BuildingObjectBase                       CurrentPickedBuilding;
    /// <summary> 生成的建筑物（购买后图标放在地图上）</summary>
    public BuildingObjectBase                       CurrentSpawnBuilding;
    /// <summary>长按的临时对象</summary>
    private BuildingObjectBase                      _TempBuilding;
    /// <summary>是否在长按后发生拖拽</summary>
    public bool                                     AfterLongTapDrag;

    /// <summary>
    /// 所有建筑物字典
    /// </summary>
    public Dictionary<int, BuildingObjectBase>      Buildings { get { return _buildings; } }
    // 资源字典
    private Dictionary<EBuildings, BuildingObjectBase> _resourcesBuildings = new Dictionary<EBuildings, BuildingObjectBase>();
    // 运行时建筑物字典
    private Dictionary<int, BuildingObjectBase> _buildings = new Dictionary<int, BuildingObjectBase>();
    /// <summary>
    /// Root searched by SetBuildingTransformSiblingIndex; the BuildingObjectBase components under
    /// it are reordered by map depth. It is a separate reference from _objectsParent, so sorting
    /// only touches buildings found under this transform.
    /// </summary>
    [SerializeField]
    public Transform                            _parentTransform;

    /// <summary>
    /// 自定义GameObject
    /// </summary>
    [SerializeField]
    public GameObject                            _GeziTmx;


    /// <summary>
    /// Gate counter shared by the template-load callback in OnInit and by OnRefreshBuildingsEvent.
    /// Each adds one, and whichever arrives second brings it to exactly 2 and runs
    /// OnRefreshBuildings. Buildings are therefore only built once both the templates and the
    /// server's building data are present. A third increment makes it 3, so nothing rebuilds until
    /// OnInit resets it.
    /// </summary>
    private int _resourcesLoadingCount;

    /// <summary>
    /// 构建时调用
    /// </summary>
    public override void OnCreate()
    {
        // Only forwards to the base lifecycle; all setup happens in OnInit.
        base.OnCreate();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        // Listeners are attached before loading starts, so a buildings-refresh reply arriving
        // while prefabs are still loading is counted toward the gate.
        base.OnInit();

        AddEventListener();

        // Reset before the load so the two-arrival gate starts from zero each time OnInit runs.
        _resourcesLoadingCount = 0;
        // This callback runs once all templates are in _resourcesBuildings and is one of the two
        // arrivals the counter waits for. The equality test, rather than greater-or-equal, makes
        // sure only the second arrival triggers the rebuild.
        LoadingResources(() =>
        {
            _resourcesLoadingCount++;
            if (_resourcesLoadingCount == 2)
            {
                Debug.Log("场景资源加载完成！", Color.magenta, true);
                OnRefreshBuildings();
            }
        });
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void OnRefresh()
    {
        // Called every frame from Update; adds nothing beyond the base refresh.
        base.OnRefresh();

    }

    /// <summary>
    /// 清除时调用
    /// </summary>
    public override void OnDispose()
    {
        // Listeners are detached before the base dispose, so HttpMessage stops calling handlers on
        // this object.
        RemoveEventListener();

        base.OnDispose();
    }

    private void Start()
    {
        // OnInit runs from Unity's Start, so the HttpMessage and ResourcesManager singletons are
        // read at that moment. If HttpMessage has no instance then, no listener is attached and
        // the gate's event-driven arrival never comes from OnRefreshBuildingsEvent.
        OnInit();
    }

    private void Update()
    {
        OnRefresh();
    }

    private void OnDestroy()
    {
        // The three shared references are cleared before OnDispose. Handlers test them with null
        // checks or is tests, so any handler that still runs finds no building to act on.
        CurrentEditBuilding = null;
        CurrentPickedBuilding = null;
        CurrentSpawnBuilding = null;

        OnDispose();

    }

    /// <summary>
    /// 添加建筑物
    /// </summary>
    /// <param name="key"></param>
    /// <param name="building"></param>
    public void Add(int key, BuildingObjectBase building)
    {
        // Dictionary.Add throws ArgumentException when the key is already used, so each registered
        // building needs a distinct key.
        _buildings.Add(key, building);
    }

    /// <summary>
    /// 移除建筑物
    /// </summary>
    /// <param name="key"></param>
    public void Remove(int key)
    {
        // An unknown key is ignored. An entry whose object is null, or already destroyed (Unity's
        // == reports destroyed objects as null), is removed from the dictionary without Dispose.
        if (_buildings.ContainsKey(key))
        {
            BuildingObjectBase building = _buildings[key];
            if (building != null)
            {
                // Dispose is called first, then the GameObject is queued for destruction; Unity
                // completes Destroy at the end of the frame, so the object still exists for the
                // rest of this one.
                building.Dispose();
                Destroy(building.gameObject);
            }
            _buildings.Remove(key);
        }
    }

    /// <summary>
    /// 移除对象
    /// </summary>
    /// <param name="building"></param>
    public void Remove(BuildingObjectBase building)
    {
        if (_buildings.ContainsValue(building))
        { }
    }

    /// <summary>
    /// 获取建筑物
    /// </summary>
    /// <param name="eBuildings"></param>
    /// <returns></returns>
    public List<BuildingObjectBase> Get(EBuildings eBuildings)
    {
        // Linear scan of every live building, comparing each Mark with the requested type through
        // Equals. It returns a new list, empty when nothing matches, so changing it does not
        // affect _buildings.
        List<BuildingObjectBase> objReturn = new List<BuildingObjectBase>();

        foreach (var item in _buildings)
        {
            if (item.Value.Mark.Equals(eBuildings))
            {
                objReturn.Add(item.Value);
            }
        }

        return objReturn;
    }

    /// <summary>
    /// 清空所有建筑物
    /// </summary>
    public void Clear()
    {
        // The same per-entry teardown as Remove(int), applied to every entry. The dictionary is
        // emptied in one step after the loop, because entries cannot be removed while it is being
        // enumerated.
        foreach (var item in _buildings)
        {
            var building = item.Value;
            if (building != null)
            {
                building.Dispose();
                Destroy(building.gameObject);
            }
        }
        _buildings.Clear();
    }

    #region 单机事件
    /// <summary>
    /// Subscribes eight HttpMessage reply events to this class's handlers, or none at all when no
    /// HttpMessage instance exists. Each subscription needs a matching removal in
    /// RemoveEventListener, or the singleton keeps calling into a destroyed manager.
    /// </summary>
    private void AddEventListener()
    {
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshBuildingsEvent += OnRefreshBuildingsEvent;

            Singleton<HttpMessage>.Instance.OnRefreshSaleBuildingCompleteEvent += OnRefreshSaleBuildingsComplete;

            Singleton<HttpMessage>.Instance.OnRefreshSaleBuildingFailEvent += OnRefreshSaleBuildingsFail;

            Singleton<HttpMessage>.Instance.OnRefreshBuyCompleteEvent += OnRefreshBuyComplete;

            Singleton<HttpMessage>.Instance.OnRefreshUpgradeCompleteEvent += OnRefreshUpgradeComplete;

            Singleton<HttpMessage>.Instance.OnRefreshBuildingDetailsCompleteEvent += OnRefreshBuildingDetailsComplete;

            Singleton<HttpMessage>.Instance.OnRefreshBuildingUpgradeCompleteEvent += OnRefreshBuildingUpgradeComplete;

            Singleton<HttpMessage>.Instance.OnRefreshCompleteBuildEvent += OnRefreshCompleteBuild;
            
        }
    }

    /// <summary>
    /// Removes the same eight handlers. The order differs from AddEventListener, which is harmless
    /// because C# event removal does not depend on order.
    /// </summary>
    private void RemoveEventListener()
    {
        if (Singleton<HttpMessage>.Instance != null)
        {
            Singleton<HttpMessage>.Instance.OnRefreshBuildingsEvent -= OnRefreshBuildingsEvent;

            Singleton<HttpMessage>.Instance.OnRefreshSaleBuildingCompleteEvent -= OnRefreshSaleBuildingsComplete;

            Singleton<HttpMessage>.Instance.OnRefreshSaleBuildingFailEvent -= OnRefreshSaleBuildingsFail;

            Singleton<HttpMessage>.Instance.OnRefreshBuyCompleteEvent -= OnRefreshBuyComplete;

            Singleton<HttpMessage>.Instance.OnRefreshBuildingDetailsCompleteEvent -= OnRefreshBuildingDetailsComplete;

            Singleton<HttpMessage>.Instance.OnRefreshBuildingUpgradeCompleteEvent -= OnRefreshBuildingUpgradeComplete;

            Singleton<HttpMessage>.Instance.OnRefreshCompleteBuildEvent -= OnRefreshCompleteBuild;

            Singleton<HttpMessage>.Instance.OnRefreshUpgradeCompleteEvent -= OnRefreshUpgradeComplete;
        }
    }
    #endregion
    #region 资源相关

    /// <summary>
    /// Requests a prefab for each listed building type through ResourcesManager. The path is
    /// "Prefabs/Buildings/ob_" plus the type name passed through UpperCaseFirstCharacter. A
    /// callback stores the prefab as a template keyed by type only when it carries a
    /// BuildingObjectBase. finishCallback fires from the callback that makes the table's count
    /// equal total. If one prefab lacks the component, the count never reaches total and
    /// finishCallback is never called.
    /// </summary>
    private void LoadingResources(Action finishCallback)
    {
        // Target template count: the number of EBuildings members minus one. Example: an enum with
        // 31 members gives total 30, so the callback that stores the 30th template fires
        // finishCallback.
        int total = Enum.GetValues(typeof(EBuildings)).Length - 1;
        // 飞行器
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.airShip.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            // GetComponent returns null when the loaded object has no BuildingObjectBase, and then
            // nothing is stored for this type.
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                // This method must run only once per instance, since Dictionary.Add throws
                // ArgumentException for a type already in _resourcesBuildings.
                _resourcesBuildings.Add(EBuildings.airShip, go);
                // Every callback checks the shared count itself, so load completion order does not
                // matter; only the callback that stores the final template sees Count equal total.
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 警察
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.policeOffice.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.policeOffice, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 竹屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.bambooHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.bambooHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 基地
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.baseCamp.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.baseCamp, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 蜂屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.beeHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.beeHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 电影城
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.cinema.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.cinema, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 喷泉
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.fountain.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.fountain, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 路灯花
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.lampFlower.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.lampFlower, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 高路灯
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.lampHigh.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.lampHigh, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 矮路灯
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.lampLow.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.lampLow, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 爱心花
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.lovePlant.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.lovePlant, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 枫叶屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.mapleHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.mapleHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 邮政局
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.postOffice.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.postOffice, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 蘑菇屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.mushroomHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.mushroomHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 牡丹花
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.peonyFlower.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.peonyFlower, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 菠萝屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.pineappleHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.pineappleHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 糖果树
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.pinkCandyTree.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.pinkCandyTree, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 南瓜屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.pumpkinHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.pumpkinHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // Q版雕像
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.QStatue.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.QStatue, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 路砖
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.roadTile.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.roadTile, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 玫瑰屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.roseHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.roseHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 学校
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.school.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.school, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 星星花
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.starPlant.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.starPlant, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 草莓屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.strawberryHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.strawberryHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 超市
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.superMarket.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.superMarket, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 电话亭
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.telephoneBooth.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.telephoneBooth, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 木屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.woodHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.woodHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 摩天轮
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.ferrisWheel.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.ferrisWheel, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 冰淇淋工厂
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.iceCreamFactory.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.iceCreamFactory, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 夏日蛋糕屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.summerCakeHouse.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.summerCakeHouse, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 夏日泳池
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.summerColorfulPool.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.summerColorfulPool, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 夏日滑梯
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.summerColorfulSlide.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.summerColorfulSlide, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
        // 饮料屋
        Singleton<ResourcesManager>.Instance.Loading<GameObject>("Prefabs/Buildings/ob_" + EBuildings.summerJuiceShop.ToString().UpperCaseFirstCharacter(), (o) =>
        {
            var go = o.GetComponent<BuildingObjectBase>();
            if (go != null)
            {
                _resourcesBuildings.Add(EBuildings.summerJuiceShop, go);
                if (_resourcesBuildings.Count == total)
                {
                    finishCallback?.Invoke();
                }
            }
        });
    }

    #endregion

    #region 更新建筑
    /// <summary>
    /// Event-driven arrival for the gate, raised when HttpMessage refreshes building data. It uses
    /// the same test as OnInit's load callback, so OnRefreshBuildings runs once, from whichever of
    /// the two paths reaches 2.
    /// </summary>
    private void OnRefreshBuildingsEvent()
    {
        _resourcesLoadingCount++;
        if (_resourcesLoadingCount == 2)
        {
            Debug.Log("场景资源加载完成！", Color.magenta, true);
            OnRefreshBuildings();
        }
    }

    /// <summary>
    /// Rebuilds the scene from CommData. All current buildings are cleared, one instance is created
    /// for each InitTmxInfo entry with a non-empty mark, and the air ship is then added from its
    /// own template and position.
    /// </summary>
    private void OnRefreshBuildings()
    {
        // 清除场景中原有建筑
        Clear();
        // 重新加载场景建筑（初始加载在这里，不能移动；设计建筑品质移动时可重新加载）
        foreach (var item in CommData.InitTmxInfo)
        {
            // Entries with an empty mark create nothing. Enum.Parse throws ArgumentException when
            // a mark is not an EBuildings name, which stops the rest of the rebuild, the air ship
            // included.
            if (!item.Value.mark.Equals(string.Empty))
            {
                // Server values pass straight through: tile position, user build id, remaining and
                // total build time, status, level and the two production timers. isBuyComplete
                // false keeps these buildings out of the purchase flow, so they never become
                // CurrentSpawnBuilding.
                OnObjectCreate((EBuildings)Enum.Parse(typeof(EBuildings), item.Value.mark), item.Value.tmx_position, false,
                    item.Value.user_build_id, item.Value.remain_time, item.Value.build_time, item.Value.status, item.Value.level,
                    item.Value.produce_remain_time, item.Value.produce_time);
            }
        }

        // 飞行器
        BuildingObjectBase airShip = null;

        // TryGetValue leaves airShip null when its template never loaded, and then no air ship is
        // created.
        _resourcesBuildings.TryGetValue(EBuildings.airShip, out airShip);

        if (airShip != null)
        {
            BuildingObjectBase newAirShip = Instantiate(airShip);
            // The name uses Index as copied from the template, read before Init runs.
            newAirShip.name = "ob_" + EBuildings.airShip.ToString().UpperCaseFirstCharacter() + newAirShip.Index;
            newAirShip.gameObject.transform.SetParent(_objectsParent);

            // Init is only called when the clone is a BuildingAirShipObject. It receives
            // CommData.AirShipPosition instead of a tile from InitTmxInfo, and the clone's own
            // Index as its id.
            if (newAirShip is BuildingAirShipObject)
            {
                BuildingAirShipObject obj = newAirShip as BuildingAirShipObject;
                obj.Init(this, obj.Index, EBuildings.airShip, CommData.AirShipPosition);
            }

            // Stored under Index like every other building; Dictionary.Add throws if that key is
            // already taken.
            _buildings.Add(newAirShip.Index, newAirShip);
        }
    }
    // 加载中心点建筑，或加载测试建筑
    private void OnObjectCreate(EBuildings mark, Vector3Int initPos, bool isBuyComplete = false, int userBuildID = 0, int remainTime = 0, int totalTime = 0, int status = 0,
        int level = 1, int produceRemainTime = 0, int produceTime = 0, int lockedMapId = -1)
    {
        // Types without a loaded template are skipped silently, so such a mark produces no
        // building and no error.
        if (!_resourcesBuildings.ContainsKey(mark))
        {
            return;
        }
        BuildingObjectBase building = null;
        _resourcesBuildings.TryGetValue(mark, out building);
        BuildingObjectBase newBuilding = Instantiate(building);
        if (newBuilding != null)
        {
            // Tools.GetBuildIndex supplies the id used in the object name and passed to Init. The
            // dictionary key at the end is newBuilding.Index, read after Init.
            var id = Tools.GetBuildIndex();
            newBuilding.name = "ob_" + mark.ToString().UpperCaseFirstCharacter() + id;
            newBuilding.gameObject.transform.SetParent(_objectsParent);
            // Only purchases set isBuyComplete. The new building becomes CurrentSpawnBuilding,
            // which blocks map taps and long taps until OnRefreshBuyComplete clears it, and
            // _GeziTmx is shown.
            if (isBuyComplete)
            {
                CurrentSpawnBuilding = newBuilding;
                _GeziTmx.SetActive(true);
            }
           
            

            // Type tests run in this order and the first match wins: house, base camp, community,
            // decorate. A base camp gets the two extra production-timer arguments, and a decorate
            // gets no level or build times. A clone matching none of them is still stored, without
            // Init.
            if (newBuilding is BuildingHouseObject)
            {
                (newBuilding as BuildingHouseObject).Init(this, id, mark, status, level, initPos, userBuildID, remainTime, totalTime);
            }
            else if (newBuilding is BuildingBaseCampObject)
            {
                (newBuilding as BuildingBaseCampObject).Init(this, id, mark, status, level, initPos, userBuildID, remainTime, totalTime, produceRemainTime, produceTime);
            }
            else if (newBuilding is BuildingCommunityObject)
            {
                (newBuilding as BuildingCommunityObject).Init(this, id, mark, status, level, initPos, userBuildID, remainTime, totalTime);
            }
            else if (newBuilding is BuildingDecorateObject)
            {
                (newBuilding as BuildingDecorateObject).Init(this, id, mark, status, initPos, userBuildID);
            }
            
            _buildings.Add(newBuilding.Index, newBuilding);
        }
    }
    /// <summary>
    /// Places a just-bought building on the grid cell under the main camera's centre, with status
    /// Building, level 1, user build id 0, and the chosen build time as both remaining and total
    /// time.
    /// </summary>
    public void OnObjectCreateInCameraCenter(EBuildings mark)
    {
        // 用主相机中心的世界坐标，计算在地图上的Local坐标
        Vector3 pos = new Vector3(CameraController.Instance.MainCamera.transform.position.x
            , CameraController.Instance.MainCamera.transform.position.y, 0);
        // z is forced to 0, so the cell depends only on the camera's x and y. Example: a camera at
        // (3.2, -1.5, -10) is looked up as (3.2, -1.5, 0).
        Vector3Int cellPos = Tilemap.WorldToCell(pos);
        int time = 0;
        // During the novice guide (new_step_2 at least Unfinished and below Finished) the guide's
        // own build time is used; otherwise the type's time comes from CommData.BuildTimes.
        // Outside the guide the mark must be present in BuildTimes, because sp stays null
        // otherwise and reading build_time throws NullReferenceException.
        if (CommData.UserNewStepInfo != null && CommData.UserNewStepInfo.new_step_2 >= (int)ENoviceGuidanceStep.Unfinished && CommData.UserNewStepInfo.new_step_2 < (int)ENoviceGuidanceStep.Finished)
        {
            time = CommData.UserNewStepInfo.build.build_time;
        }
        else
        {
            ShopProperty sp = null;
            CommData.BuildTimes.TryGetValue(mark, out sp);
            time = sp.build_time;
        }
        // Example: a BuildTimes build_time of 60 gives remaining 60 and total 60. The user build
        // id stays 0 until OnRefreshBuyComplete copies the server's id in.
        OnObjectCreate(mark, cellPos, true, 0, time, time,(int)EBuildingStatus.Building, 1);
    }
    /// <summary>
    /// Reads the tile's depth from ReadTemplate's AllTmxInfoDic. A position missing from the table
    /// returns 0 and writes a log line, so that building sorts as depth 0 in
    /// SetBuildingTransformSiblingIndex.
    /// </summary>
    private int GetDeepByPosition(Vector3Int pos)
    {
        int deep = 0;

        if (ReadTemplate.getInstance().AllTmxInfoDic.ContainsKey(pos))
        {
            TmxInfo info;
            ReadTemplate.getInstance().AllTmxInfoDic.TryGetValue(pos, out info);
            deep = info.TmxDeep;
        }
        else
        {
            Debug.Log("不在深度字典中：" + pos);
        }

        return deep;
    }
    /// <summary>
    /// 建筑物触摸事件
    /// </summary>
    /// <param name="bo"></param>
    /// <param name="type"></param>
    public void OnObjectTouch(BuildingObjectBase bo, EBuildingTouchType type)
    {
        // Only Tap does anything here. LongTap and Drag fall through to empty cases; the OnGesture
        // methods below handle those gestures.
        switch (type)
        {
            case EBuildingTouchType.Tap:
                {
                    // There are two modes. While a building is being edited, a tap moves editing
                    // to bo; otherwise a tap only changes which building is picked and which info
                    // UI shows.
                    if (CurrentEditBuilding != null)
                    {
                        // 编辑时点击了一个不同建筑，则保存之前正在编辑的建筑
                        if (bo != CurrentEditBuilding)
                        {
                            // Saving the previous edit target: its status goes back to Normal,
                            // SetGoPosZ with no argument and SetPos settle it, and its info UI is
                            // hidden. The base-camp test sits inside the community branch, so it
                            // only runs for objects that also pass the community test; it re-shows
                            // the produce UI when CanReceiveProduce is true.
                            if (CurrentEditBuilding is BuildingCommunityObject)
                            {
                                BuildingCommunityObject item = CurrentEditBuilding as BuildingCommunityObject;
                                item.Status = EBuildingStatus.Normal;
                                item.SetGoPosZ();
                                item.SetPos();
                                item.ShowInfoUI(false);
                                if (CurrentEditBuilding is BuildingBaseCampObject)
                                {
                                    BuildingBaseCampObject newItem = CurrentEditBuilding as BuildingBaseCampObject;
                                    if (newItem.CanReceiveProduce)
                                    {
                                        newItem.ShowProduceUI(newItem.CanReceiveProduce);
                                    }
                                }
                            }
                            else if (CurrentEditBuilding is BuildingHouseObject)
                            {
                                BuildingHouseObject item = CurrentEditBuilding as BuildingHouseObject;
                                item.Status = EBuildingStatus.Normal;
                                item.SetGoPosZ();
                                item.SetPos();
                                item.ShowInfoUI(false);
                            }
                            else if (CurrentEditBuilding is BuildingDecorateObject)
                            {
                                BuildingDecorateObject item = CurrentEditBuilding as BuildingDecorateObject;
                                item.Status = EBuildingStatus.Normal;
                                item.SetGoPosZ();
                                item.SetPos();
                                item.ShowInfoUI(false);
                            }
                        }

                        // Also runs when bo is already the edit target, which re-applies the
                        // editing state. The new target gets Editing status, SetGoPosZ(-2f) and
                        // its info UI. If bo matches none of the three types it still becomes the
                        // edit target, but nothing is shown.
                        CurrentEditBuilding = bo;
                        if (CurrentEditBuilding is BuildingCommunityObject)
                        {
                            BuildingCommunityObject item = CurrentEditBuilding as BuildingCommunityObject;
                            item.Status = EBuildingStatus.Editing;
                            item.SetGoPosZ(-2f);
                            item.ShowInfoUI(true);
                        }
                        else if (CurrentEditBuilding is BuildingHouseObject)
                        {
                            BuildingHouseObject item = CurrentEditBuilding as BuildingHouseObject;
                            item.Status = EBuildingStatus.Editing;
                            item.SetGoPosZ(-2f);
                            item.ShowInfoUI(true);
                        }
                        else if (CurrentEditBuilding is BuildingDecorateObject)
                        {
                            BuildingDecorateObject item = CurrentEditBuilding as BuildingDecorateObject;
                            item.Status = EBuildingStatus.Editing;
                            item.SetGoPosZ(-2f);
                            item.ShowInfoUI(true);
                        }
                    }
                    else
                    {
                        // Tapping the building that is already picked skips the hide step. An is
                        // test on a null CurrentPickedBuilding is false, so the first pick hides
                        // nothing.
                        if (CurrentPickedBuilding != bo)
                        {
                            if (CurrentPickedBuilding is BuildingCommunityObject)
                            {
                                BuildingCommunityObject item = CurrentPickedBuilding as BuildingCommunityObject;
                                item.ShowInfoUI(false);
                                if (CurrentPickedBuilding is BuildingBaseCampObject)
                                {
                                    BuildingBaseCampObject newItem = CurrentPickedBuilding as BuildingBaseCampObject;
                                    if (newItem.CanReceiveProduce)
                                    {
                                        newItem.ShowProduceUI(newItem.CanReceiveProduce);
                                    }
                                }
                            }
                            else if (CurrentPickedBuilding is BuildingHouseObject)
                            {
                                BuildingHouseObject item = CurrentPickedBuilding as BuildingHouseObject;
                                item.ShowInfoUI(false);
                            }
                            else if (CurrentPickedBuilding is BuildingDecorateObject)
                            {
                                BuildingDecorateObject item = CurrentPickedBuilding as BuildingDecorateObject;
                                item.ShowInfoUI(false);
                            }
                        }

                        // The shared building-info panel is closed on every pick. It is opened
                        // again below only for community buildings, which also hide the shopping
                        // button.
                        if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingInfo != null)
                        {
                            UISystemMain.Instance.UIBuildingInfo.Show(false);
                        }

                        // A null bo clears the pick here, and every type test below then fails.
                        CurrentPickedBuilding = bo;

                        if (CurrentPickedBuilding is BuildingCommunityObject)
                        {
                            BuildingCommunityObject item = CurrentPickedBuilding as BuildingCommunityObject;
                            item.ShowInfoUI(true);

                            if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingInfo != null)
                            {
                                UISystemMain.Instance.UIBuildingInfo.Show(true);
                            }

                            if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
                            {
                                UISystemMain.Instance.UIMainInfo.ShowShoppingButton(false);
                            }
                        }
                        else if (CurrentPickedBuilding is BuildingHouseObject)
                        {
                            BuildingHouseObject item = CurrentPickedBuilding as BuildingHouseObject;
                            item.ShowInfoUI(true);
                        }
                        else if (CurrentPickedBuilding is BuildingDecorateObject)
                        {
                            BuildingDecorateObject item = CurrentPickedBuilding as BuildingDecorateObject;
                            item.ShowInfoUI(true);
                        }
                    }
                }
                break;
            case EBuildingTouchType.LongTap:
                break;
            case EBuildingTouchType.Drag:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 地图点击事件
    /// </summary>
    /// <param name="gesture"></param>
    public void OnMapTouch(Gesture gesture)
    {
        // While a bought building waits for the buy reply, map taps are ignored entirely.
        if (CurrentSpawnBuilding != null)
        {
            return;
        }

        Camera mainCamera = Camera.main;
        // Hit-testing reads Input.mousePosition, not the gesture, and collects every 2D collider
        // at that world point. The branches below count hits and expect the tilemap's collider to
        // be one of them. Zero hits, or three or more, do nothing.
        Collider2D[] cs = Physics2D.OverlapPointAll(mainCamera.ScreenToWorldPoint(Input.mousePosition));
        if (cs.Length != 0)
        {
            // 没点到之前显示建筑信息，则点击地图清除
            if (cs.Length == 1 )
            {
                // A single hit is treated as a tap on empty map. With nothing picked the tap does
                // nothing. Otherwise the picked building's info UI is hidden (base camps with
                // waiting output re-show their produce UI), the pick is cleared, the building-info
                // panel closes and the shopping button returns.
                if (CurrentPickedBuilding == null)
                {
                    return;
                }
                if (CurrentPickedBuilding is BuildingCommunityObject)
                {
                    (CurrentPickedBuilding as BuildingCommunityObject).ShowInfoUI(false);
                    if(CurrentPickedBuilding is BuildingBaseCampObject)
                    {
                        BuildingBaseCampObject newItem = CurrentPickedBuilding as BuildingBaseCampObject;
                        if(newItem.CanReceiveProduce)
                        {
                            newItem.ShowProduceUI(newItem.CanReceiveProduce);
                        }
                    }
                }
                else if (CurrentPickedBuilding is BuildingHouseObject)
                {
                    (CurrentPickedBuilding as BuildingHouseObject).ShowInfoUI(false);
                }
                else if (CurrentPickedBuilding is BuildingDecorateObject)
                {
                    (CurrentPickedBuilding as BuildingDecorateObject).ShowInfoUI(false);
                }
                CurrentPickedBuilding = null;

                if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingInfo!=null)
                {
                    UISystemMain.Instance.UIBuildingInfo.Show(false);
                }

                if (UISystemMain.Instance != null && UISystemMain.Instance.UIMainInfo != null)
                {
                    UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
                }
            }
            else if (cs.Length == 2)
            {
                // Two hits are treated as the map plus one building. The click sound is loaded and
                // played through the callback, and OnTap is sent to the hit that is not the map.
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_ClickBuilding", (o) => 
                {
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                });

                // 如果点中非地图上物体
                for (int i = 0; i < cs.Length; i++)
                {
                    // The map is recognised only by its GameObject name "Tilemap", so a renamed
                    // map object would be treated as a building here. A hit without
                    // BuildingObjectBase gives null, every is test fails and nothing is called.
                    // The air-ship test comes first; the long-tap path below has no air-ship case.
                    if(cs[i].gameObject.name != "Tilemap")
                    {
                        var o = cs[i].gameObject.GetComponent<BuildingObjectBase>();
                        if (o is BuildingAirShipObject)
                        {
                            (o as BuildingAirShipObject).OnTap();
                        }
                        else if (o is BuildingCommunityObject)
                        {
                            (o as BuildingCommunityObject).OnTap();
                        }
                        else if (o is BuildingHouseObject)
                        {
                            (o as BuildingHouseObject).OnTap();
                        }
                        else if (o is BuildingDecorateObject)
                        {
                            (o as BuildingDecorateObject).OnTap();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Long taps are ignored while editing or while a purchase is pending. As with taps, exactly
    /// two hits are required. The non-map hit is remembered in _TempBuilding so OnGestureLongTapEnd
    /// can hide its arrow, and it then receives OnLongTap.
    /// </summary>
    public void OnGestureLongTap(Gesture gesture)
    {
        if (CurrentEditBuilding != null || CurrentSpawnBuilding != null)
        {
            return;
        }

        Camera mainCamera = Camera.main;
        Collider2D[] cs = Physics2D.OverlapPointAll(mainCamera.ScreenToWorldPoint(Input.mousePosition));
        if (cs.Length == 2)
        {
            for (int i = 0; i < cs.Length; i++)
            {
                Debug.Log("overlap object point,The name is ---->" + cs[i].gameObject.name);
                // 不是Tilemap处理
                if (cs[i].gameObject.name != "Tilemap")
                {
                    var o = cs[i].gameObject.GetComponent<BuildingObjectBase>();
                    // _TempBuilding is set even for an air ship or a hit with no
                    // BuildingObjectBase; OnGestureLongTapEnd then matches no type and only clears
                    // it.
                    _TempBuilding = o;

                    if (o is BuildingCommunityObject)
                    {
                        (o as BuildingCommunityObject).OnLongTap();
                    }
                    else if (o is BuildingHouseObject)
                    {
                        (o as BuildingHouseObject).OnLongTap();
                    }
                    else if (o is BuildingDecorateObject)
                    {
                        (o as BuildingDecorateObject).OnLongTap();
                    }
                }
            }
        }
    }

    /// <summary>
    /// If an edit has started by the time the long tap ends, the arrow is left alone; otherwise the
    /// remembered building's arrow is hidden. _TempBuilding is cleared in both cases, so a later
    /// long-tap end without a new long tap does nothing.
    /// </summary>
    public void OnGestureLongTapEnd(Gesture gesture)
    {
        Debug.Log("BuildingObjectManager-EasyTouch_On_LongTapEnd", Color.red, true);
        if (CurrentEditBuilding == null && _TempBuilding != null)
        {
            if (_TempBuilding is BuildingCommunityObject)
            {
                (_TempBuilding as BuildingCommunityObject).HideBuildingArrow();
            }
            else if (_TempBuilding is BuildingHouseObject)
            {
                (_TempBuilding as BuildingHouseObject).HideBuildingArrow();
            }
            else if (_TempBuilding is BuildingDecorateObject)
            {
                (_TempBuilding as BuildingDecorateObject).HideBuildingArrow();
            }
        }
        _TempBuilding = null;
    }

    /// <summary>
    /// The camera is frozen only for a drag that follows a long tap while a building is being
    /// edited. Other drags leave the camera unfrozen.
    /// </summary>
    public void OnGestureDragStart(Gesture gesture)
    {
        if (CurrentEditBuilding != null && AfterLongTapDrag)
        {
            MonoSingleton<CameraController>.Instance.Freeze(true);
        }
    }

    /// <summary>
    /// Moves the edit target with the gesture under the same two conditions as OnGestureDragStart.
    /// The building's type decides which OnGestureDrag receives it.
    /// </summary>
    public void OnGestureDrag(Gesture gesture)
    {
        if (CurrentEditBuilding != null && AfterLongTapDrag)
        {
            if (CurrentEditBuilding is BuildingCommunityObject)
            {
                (CurrentEditBuilding as BuildingCommunityObject).OnGestureDrag(gesture);
            }
            else if (CurrentEditBuilding is BuildingHouseObject)
            {
                (CurrentEditBuilding as BuildingHouseObject).OnGestureDrag(gesture);
            }
            else if (CurrentEditBuilding is BuildingDecorateObject)
            {
                (CurrentEditBuilding as BuildingDecorateObject).OnGestureDrag(gesture);
            }
        }
    }

    /// <summary>
    /// Ends a long-tap drag whenever an edit is active. The flag resets, so the next drag needs a
    /// fresh long tap to move the building, and the camera is unfrozen even if OnGestureDragStart
    /// never froze it. Within this class AfterLongTapDrag is only ever cleared.
    /// </summary>
    public void OnGestureDragEnd(Gesture gesture)
    {
        if (CurrentEditBuilding != null)
        {
            AfterLongTapDrag = false;
            MonoSingleton<CameraController>.Instance.Freeze(false);
        }
    }


#endregion


    #region 请RMB请求消息事件回调

    /// <summary>
    /// 刷新删除完成
    /// </summary>
    private void OnRefreshSaleBuildingsComplete()
    {
        // 删除
        if(CurrentEditBuilding != null)
        {
            // Sale succeeded. ClearMark is called while the building is still live; Remove then
            // disposes it and queues its GameObject for destruction. Editing ends and _GeziTmx is
            // hidden. Nothing happens when no building is being edited.
            if (CurrentEditBuilding is BuildingCommunityObject)
            {
                (CurrentEditBuilding as BuildingCommunityObject).ClearMark();
            }
            else if (CurrentEditBuilding is BuildingHouseObject)
            {
                (CurrentEditBuilding as BuildingHouseObject).ClearMark();
            }
            else if (CurrentEditBuilding is BuildingDecorateObject)
            {
                (CurrentEditBuilding as BuildingDecorateObject).ClearMark();
            }

            // Remove looks the building up by Index, the same key OnObjectCreate and
            // OnRefreshBuildings stored it under.
            Remove(CurrentEditBuilding.Index);
            CurrentEditBuilding = null;
            _GeziTmx.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新删除
    /// </summary>
    private void OnRefreshSaleBuildingsFail()
    {
        // 删除
        if (CurrentEditBuilding != null)
        {
            // Sale failed. The edited building is put back with SetPos and returned to Normal,
            // then editing ends. Unlike the success path, the building stays in the dictionary.
            if (CurrentEditBuilding is BuildingCommunityObject)
            {
                BuildingCommunityObject item = CurrentEditBuilding as BuildingCommunityObject;
                item.SetPos();
                item.Status = EBuildingStatus.Normal;
            }
            else if (CurrentEditBuilding is BuildingHouseObject)
            {
                BuildingHouseObject item = CurrentEditBuilding as BuildingHouseObject;
                item.SetPos();
                item.Status = EBuildingStatus.Normal;
            }
            else if (CurrentEditBuilding is BuildingDecorateObject)
            {
                BuildingDecorateObject item = CurrentEditBuilding as BuildingDecorateObject;
                item.SetPos();
                item.Status = EBuildingStatus.Normal;
            }

            CurrentEditBuilding = null;
            _GeziTmx.SetActive(false);
        }
    }
    /// <summary>
    /// 生成建筑
    /// </summary>
    private void OnRefreshBuyComplete()
    {
        // Purchase confirmed. The spawned building takes the server's user build id from
        // CommData.BuyCompleteInfo and calls SetFinalPos. Community and house buildings enter
        // Building status. A decoration becomes Normal at once and immediately sends CompleteBuild
        // for itself.
        if (CurrentSpawnBuilding is BuildingCommunityObject)
        {
            BuildingCommunityObject item = CurrentSpawnBuilding as BuildingCommunityObject;
            item.UserBuildID = CommData.BuyCompleteInfo.user_build_id;
            item.SetFinalPos();
            item.Status = EBuildingStatus.Building;
        }
        else if (CurrentSpawnBuilding is BuildingHouseObject)
        {
            BuildingHouseObject item = CurrentSpawnBuilding as BuildingHouseObject;
            item.UserBuildID = CommData.BuyCompleteInfo.user_build_id;
            item.SetFinalPos();
            item.Status = EBuildingStatus.Building;
        }
        else if(CurrentSpawnBuilding is BuildingDecorateObject)
        {
            BuildingDecorateObject item = CurrentSpawnBuilding as BuildingDecorateObject;
            item.UserBuildID = CommData.BuyCompleteInfo.user_build_id;
            item.SetFinalPos();
            item.Status = EBuildingStatus.Normal;
            // UserBuildID has to be assigned first, because it is the id passed to CompleteBuild.
            Singleton<HttpMessage>.Instance.CompleteBuild(item.UserBuildID);
        }

        // Purchase mode ends here on every call, which lets map taps and long taps through again.
        // With no spawned building, only these two steps run.
        CurrentSpawnBuilding = null;
        _GeziTmx.SetActive(false);
    }
    /// <summary>
    /// 刷新升级
    /// </summary>
    private void OnRefreshUpgradeComplete(int index,UpgradeBuildInfo upgradeBuildInfo)
    {
        
        // index is the live-dictionary key. An unknown index leaves obj null, no branch matches,
        // and the reply is ignored.
        BuildingObjectBase obj = null;
        Buildings.TryGetValue(index, out obj);

        //判断是不是基地
        if (obj is BuildingBaseCampObject)
        {
            // The base-camp test comes before the community test, so a base camp takes this
            // branch: its level rises by one, it returns to Normal, applies the reply, and the
            // level-upgrade panel opens.
            BuildingBaseCampObject item = obj as BuildingBaseCampObject;
            item.Level++;
            item.Status = EBuildingStatus.Normal;
            item.UpgradeCompleteBuild(upgradeBuildInfo);
            if (UISystemMain.Instance != null && UISystemMain.Instance.UILevelUpgradePanel != null)
            {
                UISystemMain.Instance.UILevelUpgradePanel.Show(true);
            }
        }
        else
        {
            if (obj is BuildingCommunityObject)
            {
                // Other community buildings also rise one level, but they enter Building status
                // and show ShowUITimer(5, 5, ETimerType.Upgrade), and a build sound plays once its
                // clip has loaded.
                BuildingCommunityObject item = obj as BuildingCommunityObject;
                item.Level++;
                item.Status = EBuildingStatus.Building;
                item.UpgradeCompleteBuild(upgradeBuildInfo);
                item.ShowUITimer(5, 5, ETimerType.Upgrade);
                Singleton<ResourcesManager>.Instance.Loading<AudioClip>("Audio/GameSounds/sou_Build", (o) =>
                {
                    Singleton<AudioManager>.Instance.PlayMultipleSound(o);
                });
            }
            else if (obj is BuildingHouseObject)
            {
                // Houses rise one level and return to Normal, then play their crystal animation
                // toward the main UI's CrystalsPosition.
                BuildingHouseObject item = obj as BuildingHouseObject;
                item.Level++;
                item.Status = EBuildingStatus.Normal;
                item.ani_ShuiJingFlying.Play(UISystemMain.Instance.UIMainInfo.CrystalsPosition);
            }
        }
        
    }
    /// <summary>
    /// 刷新建筑详情界面
    /// </summary>
    private void OnRefreshBuildingDetailsComplete()
    {
        // Opens the details panel once the details reply arrives; nothing happens when the UI
        // system or the panel is absent.
        if (UISystemMain.Instance != null
            && UISystemMain.Instance.UIBuildingDetailsPanel != null)
        {
            UISystemMain.Instance.UIBuildingDetailsPanel.Show(true);
        }
    }

    /// <summary>
    /// 刷新升级界面
    /// </summary>
    private void OnRefreshBuildingUpgradeComplete()
    {
        // At or above max level the upgrade panel is not opened. A tip is shown instead, and its
        // callback deselects the picked building. Example: level 5 with max_level 5 shows the tip,
        // and level 4 opens the upgrade panel. Without UIMessageTips nothing happens at all.
        if (CommData.CurrentBuildDetail.level >= CommData.CurrentBuildDetail.max_level)
        {
            if (UISystemMain.Instance != null
                && UISystemMain.Instance.UIMessageTips != null)
            {
                UISystemMain.Instance.UIMessageTips.Show(true, ETipsContent.BuildingHasReachedItsMaxLevel.GetContent(), ETipsType.Normal, 2f, () =>
                 {
                     OnRefreshBuildingUpgradeCompleteChildFunction();
                 });
            }
        }
        else
        {
            if (UISystemMain.Instance != null
            && UISystemMain.Instance.UIBuildingUpgradePanel != null)
            {
                UISystemMain.Instance.UIBuildingUpgradePanel.Show(true);
            }
        }
       
       
    }

    /// <summary>
    /// Clears the pick after the max-level tip. It hides the info UI of a picked community or house
    /// building, then clears CurrentPickedBuilding and shows the shopping button. These last two
    /// steps run even when nothing was picked or CommData.CurrentBuildDetail is null.
    /// </summary>
    private void OnRefreshBuildingUpgradeCompleteChildFunction()
    {
        BuildDetail build = CommData.CurrentBuildDetail;
        BuildingObjectBase obj = MonoSingleton<BuildingObjectManager>.Instance.CurrentPickedBuilding;

        if (build != null && obj != null)
        {
            if (obj is BuildingCommunityObject)
            {
                (obj as BuildingCommunityObject).ShowInfoUI(false);
            }
            else if (obj is BuildingHouseObject)
            {
                (obj as BuildingHouseObject).ShowInfoUI(false);
            }
        }
        CurrentPickedBuilding = null;
        UISystemMain.Instance.UIMainInfo.ShowShoppingButton(true);
    }

    /// <summary>
    /// Matches the reply to buildings by UserBuildID, not by dictionary key, and scans every entry,
    /// so each community, house or decorate building with that id receives FinishCompleteBuild.
    /// Other types are skipped.
    /// </summary>
    private void OnRefreshCompleteBuild(CompleteBuild cb)
    {
        foreach (var item in Buildings)
        {
            if (item.Value is BuildingCommunityObject)
            {
                BuildingCommunityObject buildingCommunityObject = item.Value as BuildingCommunityObject;
                if (buildingCommunityObject.UserBuildID == cb.user_build_id)
                {
                    buildingCommunityObject.FinishCompleteBuild(cb);
                }
            }
            else if(item.Value is BuildingHouseObject)
            {
                BuildingHouseObject buildingHouseObject = item.Value as BuildingHouseObject;
                if (buildingHouseObject.UserBuildID == cb.user_build_id)
                {
                    buildingHouseObject.FinishCompleteBuild(cb);
                }
            }
            else if (item.Value is BuildingDecorateObject)
            {
                BuildingDecorateObject buildingDecorateObject = item.Value as BuildingDecorateObject;
                if (buildingDecorateObject.UserBuildID == cb.user_build_id)
                {
                    buildingDecorateObject.FinishCompleteBuild(cb);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 按照深度排序
    /// </summary>
    public void SetBuildingTransformSiblingIndex()
    {
        // Reorders siblings by map depth: every BuildingObjectBase under _parentTransform gets the
        // depth of its InitPos, and they are sorted ascending. Example: depths A=3, B=1, C=2 give
        // sibling indices B 0, C 1, A 2. Tiles missing from the depth table count as 0.
        BuildingObjectBase[] buildingObjects = _parentTransform.GetComponentsInChildren<BuildingObjectBase>();
        Dictionary<BuildingObjectBase, int> buildingOrderDic = new Dictionary<BuildingObjectBase, int>();
        for (int i = 0; i < buildingObjects.Length; i++)
        {
            // GetComponentsInChildren returns each component once, so the Dictionary.Add calls
            // never meet a duplicate key.
            buildingOrderDic.Add(buildingObjects[i], GetDeepByPosition(buildingObjects[i].InitPos));
        }
        var items = from objDic in buildingOrderDic orderby objDic.Value select objDic;

        int index = 0;
        foreach (KeyValuePair<BuildingObjectBase, int> keyValue in items)
        {
            // SetSiblingIndex works within each object's own parent, so the depth order only holds
            // among buildings that share a parent.
            keyValue.Key.transform.SetSiblingIndex(index);
            index++;
        }
    }

}
