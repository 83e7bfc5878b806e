/*
 * Spawns the level's survivors and their vehicle, and tracks which of them are alive so enemies
 * and the UI can query them. Awake claims the singleton and creates the two lists, and Init runs
 * only once, building one survivor per SurvivorData entry for the chosen level and then the
 * vehicle. _totalSurvivors keeps every survivor ever added, while _currAliveSurvivors loses
 * entries through SurvivorDeath; the UI counters are refreshed after each Add and death. Proximity
 * queries (CheckCatch, FindSurvivors, GetNearlySurvivor) check only living survivors.
 */
using UnityEngine;
using System.Collections.Generic;
using AW.Protobuf;
using OBTETIA.Util;

public class SurvivorMananger : MonoBehaviour {

    private static SurvivorMananger _Instance;
    public static SurvivorMananger Instance {
        get {
            if (_Instance == null) {
                OBTETIA_Debug.LogWarning("SurvivorMananger havent init!!");
                return null;
            }

            return _Instance;
        }
    }

    // member
    public float SurvivorsCount {
        get {
            return _currAliveSurvivors.Count;
        }
    }
    public float SurvivorsTotalCount {
        get {
            return _totalSurvivors.Count;
        }
    }

    /// <summary>
    /// Only the first entry is ever instantiated, so all survivors come from one prefab.
    /// </summary>
    public List<GameObject> SurvivorPrefabs;
    /// <summary>
    /// Vehicle prefabs, indexed by the type of the first survivor entry in the current level data.
    /// </summary>
    public GameObject[] Survivors;

    private List<SurvivorData> survivorData;

    private List<SurvivorBase> _totalSurvivors;
    private List<SurvivorBase> _currAliveSurvivors;

    private bool isInit = false;

    public GameObject EnemyStartPoints;
    public GameObject EnemyJumpFallPoints;
    public GameObject EnemyAttackPoints;

    void Awake() {
        _Instance = this;
        _totalSurvivors = new List<SurvivorBase>();
        _currAliveSurvivors = new List<SurvivorBase>();
    }

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// 在准备阶段初始化
    /// </summary>
    public void Init() {
        // The isInit flag makes repeat calls harmless, so survivors and the vehicle are spawned
        // only once per manager.
        if (!isInit)
        {
            isInit = true;
            survivorData = UnityAllScenesSingleton<GameDataManager>.Instance.GetSurvivorData(UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel);
            foreach (SurvivorData sd in survivorData)
            {
                ProductSurvivor(sd);
            }
            ProductSurvivorCar();
        }
    }

    public void GetWin()
    {
        foreach (SurvivorBase survivor in _totalSurvivors)
        {
            survivor.GetWin();
        }
    }

    public void SetSurvivorPos(Transform pos) {
        foreach (SurvivorBase survivor in _totalSurvivors)
        {
            survivor.transform.parent = pos;
        }
    }

    public SurvivorBase GetSurvivorByIndex(int index)
    {
        // Returns null for an index past the end of the alive list.
        if (index < _currAliveSurvivors.Count)
        {
            return _currAliveSurvivors[index];
        }
        return null;
    }

    public void SetSurvivorsActive(bool isActive) {
        foreach (SurvivorBase survivor in _totalSurvivors)
        {
            // The order matters: SetSelfUnActive runs while the object is still active, and
            // SetSelfActive runs only after it has been reactivated.
            if (!isActive) {
                survivor.SetSelfUnActive();
            }
            survivor.gameObject.SetActive(isActive);
            if (isActive)
            {
                survivor.SetSelfActive();
            }
        }
    }

    public SurvivorBase GetNearlySurvivor(Vector3 target) {
        SurvivorBase nearlySurvivor = null;
        // Starts at DataManager.INFINITY, so the result is null only when no survivor is alive.
        float nearlySurvivorDis = DataManager.INFINITY;
        for (int i = 0; i < _currAliveSurvivors.Count; i++)
        {
            float dis = Vector3.Distance(target, _currAliveSurvivors[i].transform.position);
            if (dis < nearlySurvivorDis)
            {
                nearlySurvivorDis = dis;
                nearlySurvivor = _currAliveSurvivors[i];
            }
        }

        return nearlySurvivor;
    }

    public void ProductSurvivor(SurvivorData data)
    {
        GameObject survivor = Instantiate(SurvivorPrefabs[0]);
        survivor.transform.parent = transform;
        SurvivorBase survivorBase = survivor.GetComponent<SurvivorBase>();
        survivorBase.Init(data);
        // When the vehicle prefab for this level has HasAnima set, each new survivor starts
        // hidden.
        if (Survivors[UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).Survivors[0].type].GetComponent<SurvivorCar>().HasAnima)
        {
            survivor.SetActive(false);
        }

    }

    public void ProductSurvivorCar()
    {
        // The car is placed at the CarPoint of the attack point whose RoutePointID is 1;
        // RoutePointManager.Instance is initialised on this call if it was not already.
        EnemyAttackPoint enAP = RoutePointManager.Instance.GetPoint(RoutePointType.EnemyAttackPoint, 1).GetComponent<EnemyAttackPoint>();
        int type = (int)enAP.Type;
        GameObject car = null;
        car = Instantiate(Survivors[UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).Survivors[0].type]);
        car.transform.parent = transform;
        car.transform.position = enAP.CarPoint.position;

    }

    public void Add(SurvivorBase target)
    {
        _totalSurvivors.Add(target);

        // A survivor added while already dead is counted in the total but never enters the alive
        // list.
        if (!target.IsDeath)
        {
            _currAliveSurvivors.Add(target);
        }

        SetSurvivorUIView();
    }

    public void SurvivorDeath(SurvivorBase target)
    {

        // Removes the survivor only if it is flagged dead and still listed; otherwise it just logs
        // an error. The UI refreshes in either case.
        if(!target.IsDeath)
        {
            OBTETIA.Util.OBTETIA_Debug.LogError(target.name + " is still alive!");
        }
        else if(!_currAliveSurvivors.Remove(target))
        {
            OBTETIA.Util.OBTETIA_Debug.LogError(target.name + " is not in _currAliveSurvivors");
        }

        SetSurvivorUIView();
    }

    public RoutePoint[] FindRoute(SurvivorBase target) {
        // Both slots stay null when target is null, so callers must check each entry.
        RoutePoint[] points = new RoutePoint[2];
        points[0] = null;
        points[1] = null;

        if (target != null)
        {
            points[0] = target.StartPoint;
            points[1] = target.EndPoint;
        }

        return points;
    }

    /// <summary>
    /// Returns the first living survivor within range in list order, not the closest one.
    /// </summary>
    public SurvivorBase CheckCatch(float range, Vector3 target) {
        foreach (SurvivorBase survivor in _currAliveSurvivors)
        {
            if (Vector3.Distance(target, survivor.transform.position) < range)
            {
                return survivor;
            }
        }
        return null;
    }

    /// <summary>
    /// Averages each survivor's MinHP as a percentage of _maxHP across all survivors, dead ones
    /// included. Example: 50 % and 100 % gives 75.
    /// </summary>
    public void UpdateMinHP()
    {
        float hp = 0;
        foreach (SurvivorBase survivor in _totalSurvivors)
        {
            hp += survivor.MinHP / survivor._maxHP * 100;
        }

        UnityAllScenesSingleton<GameManager>.Instance.SurvivorMinHP = hp / _totalSurvivors.Count;
    }

    public List<SurvivorBase> FindSurvivors(Vector3 pos, float range) {
        List<SurvivorBase> list = new List<SurvivorBase>();

        foreach (SurvivorBase survivor in _currAliveSurvivors)
        {
            if (Vector3.Distance(pos, survivor.transform.position) < range)
            {
                list.Add(survivor);
            }
        }

        return list;
    }

    private void SetSurvivorUIView()
    {
        // The UI shows current and total counts in two text fields, the total one with a leading
        // slash.
        GameUIManager.Instance.View.TotalSurvivorText.text = "/" + _totalSurvivors.Count.ToString();
        GameUIManager.Instance.View.CurrSurvivorText.text = _currAliveSurvivors.Count.ToString();
    }

}
