using AW.Protobuf;
using UnityEngine;

/// <summary>
/// an exploding zombie (Animator): walks at the survivors and blows up beside them, or where it is killed, hurting the survivors within BoomRange
/// </summary>
public class ZombieBoomer : EnemyBase
{
    public Animator animator;
    public Collider2D HeadCollider;
    public Collider2D BodyCollider;
    public float BoomRange = 3;

    private ZombieBoomerListener listener;
    private string DeathName = "die1";
    private string HitName = "p hit";

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        listener = animator.gameObject.AddComponent<ZombieBoomerListener>();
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
        _attRange = 1;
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
        float dx = _hitTargetAgent.WeightPoint.position.x - transform.position.x;
        if (InRange(_attRange))
        {
            _hp = 0;
            _isDeath = true;
            _finalBehitPart = EnemyHitType.BOOMLEFT;
            RemoveAllCollider();
            OnDeath();
        }
        else
        {
            transform.position += (Vector3)(_checkedNormal * Mathf.Sign(_checkedNormal.x * dx)) * _speed * _speedRate * _bandsSpeedRate * Time.deltaTime;
        }
    }

    private bool InRange(float range)
    {
        return _hitTargetAgent != null && !_hitTargetAgent.OwnerIsDeath() && Mathf.Abs(_hitTargetAgent.WeightPoint.position.x - transform.position.x) <= range;
    }

    protected override void HitCheck()
    {
        if (_needBeHit)
        {
            animator.SetBool(HitName, true);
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
        ParticlesManager.Instance.CreateParticle(ParticlesManager.ExplosionBody, transform.position, 3);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform.position, false, false);
        foreach (SurvivorBase survivor in SurvivorMananger.Instance.FindSurvivors(transform.position, BoomRange))
        {
            survivor.GetHit(_damage, DamageType.boom);
        }
        Destroy(gameObject, UnityAllScenesSingleton<GlobalManager>.Instance.f_FPS <= 40f ? DataManager.EnemyDeleteTimeLowFPs : DataManager.EnemyDeleteTime);
        EnemyManager.Instance.EnemyDeath(this, IsDe);
    }

    public void HitEnd()
    {
        animator.SetBool(HitName, false);
    }
}
