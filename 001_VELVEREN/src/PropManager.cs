/*
 * Tracks a scene's props from a singleton. CreateProp instantiates a prefab chosen by PropType,
 * Add registers a prop and Del removes it, and the stored list answers lookups by ID and by
 * distance. Add and Del also count five activatable types, which ActivalbePropActivePercent turns
 * into a percentage. Outside a replay, Del reports each removal to ReplayManager. A separate
 * dictionary maps integer ids to PropPointer objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropManager : MonoBehaviour
{
    private static PropManager _Instance;

    /// <summary>
    /// Created lazily by AddPropPoint, so GetPropPoint throws if called before any point has been
    /// added.
    /// </summary>
    public Dictionary<int, PropPointer> _propPoint;

    /// <summary>
    /// Indexed by the PropType value, so the array order must match the enum order.
    /// </summary>
    public GameObject[] Props;

    private List<PropBase> _prop;

    private int totalCount;    //道具总数
    private int totalActivablePropCount;//开门，责任猪， 炸桶的总数
    private int activealbePropActiveCount; //开过门，杀死责任猪，炸了桶的总数

    public static PropManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                Debug.LogError("PropManager havent init!!");
                return null;
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Returns -1 when no activatable prop was registered, otherwise the rounded share activated,
    /// e.g. 1 of 3 gives 33.33, which rounds to 33.
    /// </summary>
    public int ActivalbePropActivePercent()
    {
        if (totalActivablePropCount == 0)
        {
            return -1;
        }
        Debug.Log("activealbePropActiveCount:" + activealbePropActiveCount + ", totalActivablePropCount:" + totalActivablePropCount);
        return Mathf.RoundToInt(activealbePropActiveCount * 1f / totalActivablePropCount * 100);
    }

    private void Awake()
    {
        // Set with no check for an existing instance, so the most recently awakened manager wins.
        // The list must exist before any Add call.
        _Instance = this;
        _prop = new List<PropBase>();
    }

    private void Start()
    {
        Init();
    }

    public void Init()
    {

    }

    public PropBase CreateProp(PropType type, Vector3 pos, Transform tr = null, bool needSetParent = false)
    {
        // With no transform the parent flag is forced off, so the prop goes under this manager.
        if (tr == null)
        {
            needSetParent = false;
        }
        GameObject prop = Instantiate(Props[(int)type]);
        Vector3 scale = prop.transform.localScale;
        prop.transform.position = pos;
        prop.transform.localScale = scale;
        if (needSetParent == false)
        {
            prop.transform.parent = this.transform;
        }
        else
        {
            prop.transform.parent = tr;
        }
        // GetComponentInParent checks the prop root first and then walks up its new parents. A
        // root without PropBase can therefore return a parent's PropBase, or null.
        return prop.GetComponentInParent<PropBase>();
    }

    public void Add(PropBase target)
    {
        // IDs come from totalCount, which only grows, so each registered prop gets a distinct ID
        // even after others are deleted. Del records these IDs and FindPropByID looks them up.
        target.ID = totalCount;
        totalCount++;
        _prop.Add(target);
        // This type list must stay identical to the one in Del. Otherwise the activated count and
        // the total no longer match and the percentage loses its meaning.
        if (target.Type == PropType.FallBall || target.Type == PropType.FallSign || target.Type == PropType.Ball || target.Type == PropType.TapFallBall || target.Type == PropType.OILBARREL)
        {
            Debug.Log("add! name:" + target.gameObject.name + ",type:" + target.Type);
            totalActivablePropCount++;
        }
    }

    public void Del(PropBase target)
    {
        // Outside a replay, the removal is recorded by prop ID before the prop leaves the list.
        if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay == false)
        {
            UnityAllScenesSingleton<ReplayManager>.Instance.PropActiveRecord(target.ID);
        }
        _prop.Remove(target);
        if (target.Type == PropType.FallBall || target.Type == PropType.FallSign || target.Type == PropType.Ball || target.Type == PropType.TapFallBall || target.Type == PropType.OILBARREL)
        {
            Debug.Log("active! name:" + target.gameObject.name + ",type:" + target.Type);
            activealbePropActiveCount++;
        }
    }

    //获得范围内的道具列表
    public List<PropBase> FindProps(Vector3 pos, float range, GameObject self)
    {
        List<PropBase> arr = new List<PropBase>();
        foreach (PropBase prop in _prop)
        {
            // Vector2.Distance drops z, so only x and y distance counts. The bound is strict, and
            // self is left out.
            if (Vector2.Distance(pos, prop.transform.position) < range && self != prop.gameObject)
            {
                arr.Add(prop);
            }
        }
        return arr;
    }

    /// <summary>
    /// Linear search that returns null for unknown IDs and for props already removed by Del.
    /// </summary>
    public PropBase FindPropByID(int ID)
    {
        foreach (PropBase prop in _prop)
        {
            if (prop.ID == ID)
            {
                return prop;
            }
        }
        return null;
    }

    public static string woodPathNameStart = "destructables/Wood/WoodPiece";

    public static int woodCount = 17;

    public static string glassPathNameStart = "destructables/Glass/white/WhiteGlassShard";

    public static int glassCount = 11;

    public void AddPropPoint(PropPointer propPointer, int id)
    {
        if (_propPoint == null)
        {
            _propPoint = new Dictionary<int, PropPointer>();
        }
        // A duplicate id is only logged, and the pointer registered first is kept.
        if (_propPoint.ContainsKey(id))
        {
            Debug.Log("id:" + id + " has exist!");
        }
        else
        {
            _propPoint.Add(id, propPointer);
        }
    }

    public PropPointer GetPropPoint(int id)
    {
        PropPointer propPoint;
        if (_propPoint.TryGetValue(id, out propPoint))
        {
            return propPoint;
        }
        else
        {
            Debug.Log("get proppoint with id:" + id + " fault!");
            return null;
        }
    }
}
