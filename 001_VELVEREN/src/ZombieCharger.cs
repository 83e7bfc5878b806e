using AW.Protobuf;
using UnityEngine;

/// <summary>
/// a charging zombie (Animator): walks at the survivors and, in range, charges at three times its speed; the first survivor hit takes its damage
/// </summary>
public class ZombieCharger : EnemyBase
{
    public Animator animator;
    public Collider2D HeadCollider;
    public Collider2D BodyCollider;

    private ZombieChargerListener listener;
    private string ChargeName = "charge";
    private string DeathName = "die1";
    private string KickBackName = "kickBack";
    private string HitName = "p hit";

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        listener = animator.gameObject.AddComponent<ZombieChargerListener>();
        listener.SetOwner(this);
        if (!_isCarring && !_isWaittingForCar)
        {
            _controller.SetPostion(RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, routeIndex).position);
        }
        _headCollider = HeadCollider.transform;
        SetCollider(HeadCollider);
        SetCollider(BodyCollider);
        _bodyHitRate = 1;
        _ArmHitRate = 0.8f;
        _LegHitRate = 0.8f;
        _HeadHitRate = 4;
        _attRange = 6;
        SetHPBarlayer();
    }

    void Update()
    {
        if (BossWarningCheck())
        {
            readyToWork = true;
        }
        if (!readyToWork || GameUIManager.Instance.isPause)
        {
            return;
        }
        BaseUpdate();
        HitCheck();
        if (_isDeath || _isCarring || _isWaittingForCar)
        {
            return;
        }
        _hitTargetAgent = RoutePointManager.Instance.GetSurvivorPointByDistance(10000, transform.position) as EnemyAttackPoint;
        if (_hitTargetAgent == null)
        {
            return;
        }
        if (!animator.GetBool(ChargeName) && InRange(_attRange))
        {
            animator.SetBool(ChargeName, true);
            listener.SetActive();
        }
        float dx = _hitTargetAgent.WeightPoint.position.x - transform.position.x;
        float rate = animator.GetBool(ChargeName) ? 3 : 1;
        transform.position += (Vector3)(_checkedNormal * Mathf.Sign(_checkedNormal.x * dx)) * _speed * rate * _speedRate * _bandsSpeedRate * Time.deltaTime;
    }

    private bool InRange(float range)
    {
        return _hitTargetAgent != null && !_hitTargetAgent.OwnerIsDeath() && Mathf.Abs(_hitTargetAgent.WeightPoint.position.x - transform.position.x) <= range;
    }

    protected override void HitCheck()
    {
        if (_needBeHit)
        {
            animator.SetBool(_hitType == DamageType.physicsBullet ? KickBackName : HitName, true);
            _needBeHit = false;
        }
    }

    public override void GetHitByPhysics(float power)
    {
        _controller.Repel(-power);
    }

    public override void RemoveAllCollider()
    {
        HeadCollider.enabled = false;
        BodyCollider.enabled = false;
    }

    public override void OnDeath()
    {
        animator.SetBool(DeathName, true);
        Destroy(gameObject, UnityAllScenesSingleton<GlobalManager>.Instance.f_FPS <= 40f ? DataManager.EnemyDeleteTimeLowFPs : DataManager.EnemyDeleteTime);
        EnemyManager.Instance.EnemyDeath(this, IsDe);
    }

    public void ChargerHitGet(SurvivorHitListener shl)
    {
        shl.GetHit(_damage);
        animator.SetBool(ChargeName, false);
    }

    public void KickHitEnd()
    {
        animator.SetBool(KickBackName, false);
    }

    public void HitEnd()
    {
        animator.SetBool(HitName, false);
    }
}
