/*
 * Routes an object's random draws through a record and replay log. After AddObject, each GetRandom
 * value is appended as a string while playing. During a replay, the value is replaced by the next
 * string from a list that ReplayManager supplies once for (_objectType, ID). ObjectDeath hands the
 * recorded list back. Objects that never call AddObject get plain Unity random values and record
 * nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// base of the objects that own an ID; an object registered by AddObject records its random numbers for the replay
/// </summary>
public class ObjectBase : MonoBehaviour
{
    protected ObjectType _objectType;

    public int ID { get; set; }

    private bool _needRecord;
    private List<string> _randomList;
    private int _randomIndex;

    protected void AddObject()
    {
        _needRecord = true;
        _randomList = null;
        _randomIndex = 0;
    }

    protected int GetRandom(int min, int max)
    {
        // The int overload of Random.Range excludes max. The value passes through the float path
        // and is truncated back, so a replayed "3" gives 3.
        return (int)NextRandom(Random.Range(min, max));
    }

    protected float GetRandom(float min, float max)
    {
        return NextRandom(Random.Range(min, max));
    }

    private float NextRandom(float value)
    {
        if (!_needRecord)
        {
            return value;
        }
        if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
        {
            if (_randomList == null)
            {
                _randomList = UnityAllScenesSingleton<ReplayManager>.Instance.GetRandomList(_objectType, ID);
            }
            // When the replay list is missing or used up, a live draw is returned, so from then on
            // the values are no longer the recorded ones.
            if (_randomList != null && _randomIndex < _randomList.Count)
            {
                return float.Parse(_randomList[_randomIndex++], CultureInfo.InvariantCulture);
            }
            return value;
        }
        if (_randomList == null)
        {
            _randomList = new List<string>();
        }
        // The "R" format with the invariant culture keeps the exact float and a '.' separator, so
        // the replay Parse reads back the same value on any locale.
        _randomList.Add(value.ToString("R", CultureInfo.InvariantCulture));
        return value;
    }

    public void ObjectDeath()
    {
        if (_needRecord)
        {
            // An object that drew nothing still hands over an empty list.
            UnityAllScenesSingleton<ReplayManager>.Instance.SetRandomList(_objectType, ID, _randomList ?? new List<string>(), this);
        }
    }
}
