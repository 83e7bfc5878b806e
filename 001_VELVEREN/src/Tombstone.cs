/*
 * Raises CatchPoint straight up by RiseHeight over the arrive time, measured from its local
 * position at Awake. It sets the sorting of the front and back sprites so the rising enemy sits
 * between them. Update keeps moving it until Land is called. CheckArrive tells the caller when the
 * rise is complete.
 */
using UnityEngine;

/// <summary>
/// the grave an enemy rises from: CatchPoint (the enemy) climbs RiseHeight in ArriveTime seconds; Front is drawn over the enemy, Back behind it
/// </summary>
public class Tombstone : PropBase
{
    public Transform CatchPoint;
    public SpriteRenderer Front;
    public SpriteRenderer Back;
    public float RiseHeight = 2f;
    private float _arriveTime = 1f;
    private float _timer;
    private Vector3 _catchStart;
    private bool _landed;

    public float ArriveTime
    {
        set { _arriveTime = value; }
    }

    void Awake()
    {
        _type = PropType.Tombstone;
        // Captured once in Awake, so the rise is an offset from the point's starting pose.
        _catchStart = CatchPoint.localPosition;
    }

    public void SetOwner(EnemyBase owner)
    {
        owner.SetMaskable(owner.gameObject);
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.Watu, -1), transform.position, false, false);
    }

    public void SetMaskLayer(int frontOrder, int backOrder, int sortingLayerId)
    {
        Front.sortingLayerID = sortingLayerId;
        Front.sortingOrder = frontOrder;
        Back.sortingLayerID = sortingLayerId;
        Back.sortingOrder = backOrder;
    }

    void Update()
    {
        if (!_landed)
        {
            _timer += Time.deltaTime;
            // With RiseHeight 2 and an arrive time of 1 second, CatchPoint is 1 unit up after 0.5
            // seconds. The clamp holds it at 2 after that.
            CatchPoint.localPosition = _catchStart + Vector3.up * RiseHeight * Mathf.Clamp01(_timer / _arriveTime);
        }
    }

    public bool CheckArrive()
    {
        // The timer keeps counting until Land, so this stays true once it is reached.
        return _timer >= _arriveTime;
    }

    public void Land()
    {
        _landed = true;
    }
}
