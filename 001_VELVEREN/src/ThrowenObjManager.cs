/*
 * Registers thrown objects for one scene and counts how many of them were hit, giving overall and
 * stone-only hit rates. Add gives each object a sequential ID, which FindThrowenByID later
 * searches by. HitRemove only bumps counters, while Del records the object's final position for
 * replay (unless a replay is playing) and removes it from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowenObjManager : MonoBehaviour
{
    private static ThrowenObjManager _Instance;
    public static ThrowenObjManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                return null;
            }

            return _Instance;
        }
    }

    private List<ThrowenObj> _throwens;
    private int totalCount;
    private int hitCount;
    private int totalHitableThrowenObjCount;
    private int hitalbeThrowenObjHitCount;

    /// <summary>
    /// Returns -1 when nothing was thrown, otherwise the rounded hit percentage. Example: 3 hits
    /// out of 4 throws gives 75.
    /// </summary>
    public int TotalHitCountPercent()
    {
        if (totalCount == 0)
        {
            return -1;
        }
        else
        {
            Debug.Log("hitCount:" + hitCount + ", totalCount:" + totalCount);
            return Mathf.RoundToInt(hitCount / (float)totalCount * 100);
        }
    }

    /// <summary>
    /// Same rule as above, but counting only Stone objects.
    /// </summary>
    public int HitalbeThrowenObjHitPercent()
    {
        if (totalHitableThrowenObjCount == 0)
        {
            return -1;
        }
        else
        {
            Debug.Log("hitalbeThrowenObjHitCount:" + hitalbeThrowenObjHitCount + ", totalHitableThrowenObjCount:" + totalHitableThrowenObjCount);
            return Mathf.RoundToInt(hitalbeThrowenObjHitCount / (float)totalHitableThrowenObjCount * 100);
        }
    }

    void Awake()
    {
        _Instance = this;

        _throwens = new List<ThrowenObj>();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
    }

    public void Add(ThrowenObj target)
    {
        // IDs follow the order of registration and are never reused, because totalCount only
        // grows.
        target.ID = totalCount;
        totalCount = totalCount + 1;
        _throwens.Add(target);
        if (target.Type == ThrowenObjType.Stone) {
            totalHitableThrowenObjCount = totalHitableThrowenObjCount + 1;
        }
    }

    /// <summary>
    /// Does not remove the object from _throwens; only Del does that, so both calls are needed for
    /// a hit object.
    /// </summary>
    public void HitRemove(ThrowenObj target)
    {
        if (target.Type == ThrowenObjType.Stone) {
            hitalbeThrowenObjHitCount = hitalbeThrowenObjHitCount + 1;
        }
        hitCount = hitCount + 1;
    }

    public void Del(ThrowenObj target) {

        // Records are written only during live play, so a replay does not record itself again.
        if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay == false)
        {
            UnityAllScenesSingleton<ReplayManager>.Instance.ThrowenActiveRecord(target.ID, target.transform.position);
        }

        _throwens.Remove(target);
    }

    /// <summary>
    /// Linear search; returns null once the object has been removed by Del.
    /// </summary>
    public ThrowenObj FindThrowenByID(int ID)
    {
        foreach (ThrowenObj throwen in _throwens)
        {
            if (throwen.ID == ID)
            {
                return throwen;
            }
        }

        return null;
    }
}
