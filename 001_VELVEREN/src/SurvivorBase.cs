/*
 * Holds a survivor's hp and its place on a route. Init looks up the start and end route points by
 * route index and registers the survivor with SurvivorMananger. GetHit lowers hp, raises
 * HitHandler, tracks the lowest hp seen in MinHP and, for the Player only, records the hp fraction
 * for the replay. HPRecovery refills hp after a stretch without hits, and MoveTo advances the
 * route window by one point.
 */
using System;
using UnityEngine;
using AW.Protobuf;

/// <summary>
/// base of the survivors (player and normal survivor): hp, route points and hit/win events
/// </summary>
public class SurvivorBase : MonoBehaviour
{
    public Transform _headPoint;
    public Transform _weightPoint;
    public Transform _shootPoint;
    public Transform PointerFollowPoint;
    public Transform HPSlider;
    public SpriteRenderer HPColorSlider;

    public float _maxHP;
    public float MinHP;

    public event EventHandler<PlayerEventArgs> HitHandler;
    public event EventHandler<PlayerEventArgs> WinHandler;

    protected SurvivorType _type;
    protected bool readyToWork;
    protected float _hp;
    protected float _beHitTimer;
    protected float _attRange;
    protected float _damage;
    protected float _posRange;
    protected bool _isDeath;
    protected RoutePoint _startPoint;
    protected RoutePoint _endPoint;
    protected int routeIndex;
    protected eightDirt currDirt;

    private float _noHitTimer;

    public bool IsDeath
    {
        get { return _isDeath; }
    }

    public RoutePoint StartPoint
    {
        get { return _startPoint; }
    }

    public RoutePoint EndPoint
    {
        get { return _endPoint; }
    }

    public virtual void Init(SurvivorData data)
    {
        routeIndex = data.routeIndex;
        _startPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex, data.startIndex);
        _endPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex, data.endIndex);
        _isDeath = false;
        readyToWork = true;
        SurvivorMananger.Instance.Add(this);
    }

    public virtual void GetHit(float damage, DamageType damageType = DamageType.Scratch)
    {
        if (_isDeath)
        {
            return;
        }
        // Hp stays within 0 to _maxHP, so overkill damage stops at zero. Resetting the no-hit
        // timer makes recovery wait again.
        _hp = Mathf.Clamp(_hp - damage, 0, _maxHP);
        _noHitTimer = 0;
        if (HitHandler != null)
        {
            // Listeners get the hp fraction after the hit: 30 of 100 gives 0.3.
            HitHandler(this, new PlayerEventArgs { HpPercent = _hp / _maxHP });
        }
        // MinHP only ever moves down, so it keeps the lowest hp reached.
        if (_hp < MinHP)
        {
            MinHP = _hp;
        }
        if (this is Player)
        {
            UnityAllScenesSingleton<ReplayManager>.Instance.SetHpRecord(_hp / _maxHP);
        }
        HitAnima();
    }

    protected virtual void HitAnima()
    {
        // The base version only marks death. Subclasses override it to play their reaction.
        if (_hp <= 0)
        {
            _isDeath = true;
        }
    }

    /// <summary>
    /// hp comes back after _beHitTimer seconds without a hit
    /// </summary>
    protected void HPRecovery()
    {
        if (_isDeath || _hp >= _maxHP)
        {
            return;
        }
        _noHitTimer += Time.deltaTime;
        // Recovery starts once _beHitTimer seconds pass without a hit. It then refills the full
        // bar over another _beHitTimer seconds: with _maxHP 100 and _beHitTimer 5, hp rises 20 per
        // second.
        if (_noHitTimer >= _beHitTimer)
        {
            _hp = Mathf.Clamp(_hp + _maxHP / _beHitTimer * Time.deltaTime, 0, _maxHP);
        }
    }

    public void SetHPPercent(float percent)
    {
        // This has no clamp and no death check, unlike GetHit.
        _hp = _maxHP * percent;
    }

    public void GetWin()
    {
        if (WinHandler != null)
        {
            WinHandler(this, new PlayerEventArgs { HpPercent = _hp / _maxHP });
        }
    }

    public virtual void MoveTo(int pointIndex)
    {
        // The old end point becomes the new start point, so each call moves the pair one step
        // along the route.
        _startPoint = _endPoint;
        _endPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex, pointIndex);
    }

    public virtual void SetSelfActive()
    {
    }

    public virtual void SetSelfUnActive()
    {
    }

    public Transform GetSlider()
    {
        return HPSlider;
    }

    public SpriteRenderer GetColorSlider()
    {
        return HPColorSlider;
    }
}
