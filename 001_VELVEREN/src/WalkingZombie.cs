using AW.Protobuf;
using UnityEngine;

/// <summary>
/// a zombie on an Animator that walks along the ground at the nearest survivor and acts once in range:
/// what ZombieAbomination, ZombieAbominationNazi, ZombieBlueManBoss, ZombieBoomer, ZombieCharger, ZombieCrawler,
/// ZombieRunner and ZombieSolder share; each adds its listener, its ranges and what it does in range
/// </summary>
public abstract class WalkingZombie : EnemyBase
{
    public Animator animator;
    public Collider2D HeadCollider;
    public Collider2D BodyCollider;

    protected string AttackName = "attack";
    protected string JumpName = "jump";
    protected string DeathName = "die1";
    protected string KickBackName = "kickBack";
    protected string HitName = "p hit";

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        InitSelf();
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
        SetHPBarlayer();
    }

    /// <summary>
    /// adds this zombie's listener to the animator and sets its attack ranges (and _canJump)
    /// </summary>
    protected abstract void InitSelf();

    /// <summary>
    /// whether it jumps where a JumpFallPoint says
    /// </summary>
    protected bool _canJump;

    protected virtual void Update()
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
        if (_canJump && _needJump)
        {
            _needJump = false;
            _controller.Jump(_jumpPower);
            animator.SetBool(JumpName, true);
        }
        _hitTargetAgent = RoutePointManager.Instance.GetSurvivorPointByDistance(10000, transform.position) as EnemyAttackPoint;
        if (_hitTargetAgent == null)
        {
            return;
        }
        Approach();
    }

    /// <summary>
    /// with a target: starts the attack once within _attRange, else walks on
    /// </summary>
    protected virtual void Approach()
    {
        if (animator.GetBool(AttackName))
        {
            return;
        }
        if (InRange(_attRange))
        {
            animator.SetBool(AttackName, true);
        }
        else
        {
            Walk(1);
        }
    }

    protected void Walk(float rate)
    {
        float dx = _hitTargetAgent.WeightPoint.position.x - transform.position.x;
        transform.position += (Vector3)(_checkedNormal * Mathf.Sign(_checkedNormal.x * dx)) * _speed * rate * _speedRate * _bandsSpeedRate * Time.deltaTime;
    }

    protected bool InRange(float range)
    {
        return _hitTargetAgent != null && !_hitTargetAgent.OwnerIsDeath() && Mathf.Abs(_hitTargetAgent.WeightPoint.position.x - transform.position.x) <= range;
    }

    /// <summary>
    /// the survivor within MaxAttackRange takes the damage; false when there is none
    /// </summary>
    protected bool Scratch()
    {
        if (!InRange(MaxAttackRange))
        {
            return false;
        }
        _hitTargetAgent.SurvivorOwner.GetHit(_damage, DamageType.Scratch);
        return true;
    }

    /// <summary>
    /// Scratch, and with no survivor in reach the attack stops
    /// </summary>
    protected void ScratchOrStop()
    {
        if (!Scratch())
        {
            animator.SetBool(AttackName, false);
        }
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
        PlayDeath();
        Destroy(gameObject, UnityAllScenesSingleton<GlobalManager>.Instance.f_FPS <= 40f ? DataManager.EnemyDeleteTimeLowFPs : DataManager.EnemyDeleteTime);
        EnemyManager.Instance.EnemyDeath(this, IsDe);
    }

    /// <summary>
    /// what its death does besides the animation, before it is counted
    /// </summary>
    protected virtual void PlayDeath()
    {
    }

    public void AttackEnd()
    {
        if (!InRange(MaxAttackRange))
        {
            animator.SetBool(AttackName, false);
        }
    }

    public virtual void OnLand()
    {
        animator.SetBool(JumpName, false);
    }

    public void DieEnd()
    {
        RelieveSelf();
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
