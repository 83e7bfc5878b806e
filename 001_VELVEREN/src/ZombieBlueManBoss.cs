using AW.Protobuf;
using UnityEngine;

/// <summary>
/// the blue man boss (Animator): walks at the survivors, jumps where a JumpFallPoint says, strikes them in range
/// </summary>
public class ZombieBlueManBoss : EnemyBase
{
    public Animator animator;
    public Collider2D HeadCollider;
    public Collider2D BodyCollider;

    private ZombieBlueManBossListener listener;
    private string AttackName = "attack";
    private string JumpName = "jump";
    private string DeathName = "die1";
    private string KickBackName = "kickBack";
    private string HitName = "p hit";

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        listener = animator.gameObject.AddComponent<ZombieBlueManBossListener>();
        listener.SetOwner(this);
        MyAudioManager.Instance.Play(AudioName.BlueBossStart, transform.position, false, false);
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
        _attRange = 2.5f;
        MaxAttackRange = 3.5f;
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
        if (_needJump)
        {
            _needJump = false;
            _controller.Jump(_jumpPower);
            animator.SetBool(JumpName, true);
        }
        _hitTargetAgent = RoutePointManager.Instance.GetSurvivorPointByDistance(10000, transform.position) as EnemyAttackPoint;
        if (_hitTargetAgent == null || animator.GetBool(AttackName))
        {
            return;
        }
        float dx = _hitTargetAgent.WeightPoint.position.x - transform.position.x;
        if (InRange(_attRange))
        {
            animator.SetBool(AttackName, true);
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

    public void Attack()
    {
        if (InRange(MaxAttackRange))
        {
            _hitTargetAgent.SurvivorOwner.GetHit(_damage, DamageType.Scratch);
        }
        else
        {
            animator.SetBool(AttackName, false);
        }
    }

    public void OnLand()
    {
        animator.SetBool(JumpName, false);
    }

    public void PlayWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.BlueBossBlink, -1), transform.position, false, false);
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
