using AW.Protobuf;
using UnityEngine;

/// <summary>
/// an armed zombie (Animator): walks at the survivors and, in range, shoots EnemyAk47Bullets at them; drops its gun when it dies
/// </summary>
public class ZombieSolder : EnemyBase
{
    public Animator animator;
    public Collider2D HeadCollider;
    public Collider2D BodyCollider;
    public GameObject BulletPrefab;
    public GameObject ShellPrefab;
    public Transform ShootPoint;
    public GameObject Weapon;

    private ZombieSolderListener listener;
    private string AttackName = "attack";
    private string JumpName = "jump";
    private string DeathName = "die1";
    private string KickBackName = "kickBack";
    private string HitName = "p hit";

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        listener = animator.gameObject.AddComponent<ZombieSolderListener>();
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
        _attRange = 8;
        MaxAttackRange = 10;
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
            GameObject obj = Instantiate(BulletPrefab);
            obj.transform.position = ShootPoint.position;
            obj.transform.rotation = Quaternion.FromToRotation(Vector3.right, _hitTargetAgent.WeightPoint.position - ShootPoint.position);
            obj.GetComponent<EnemyAk47Bullet>().Init(45, _damage, BulletType.AK47);
            Destroy(obj, 5f);
        }
    }

    public void AttackEnd()
    {
        if (!InRange(MaxAttackRange))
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
        MyAudioManager.Instance.Play(AudioName.SperryBallMachineGunName, transform, false, false);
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

    public void MonitorWeapon()
    {
        GameObject obj = Instantiate(ShellPrefab);
        obj.transform.position = ShootPoint.position;
        obj.GetComponent<Shell>().Init(0, "");
        Destroy(obj, 5f);
    }

    public void DropWeapon()
    {
        Weapon.transform.parent = transform.parent;
        Weapon.AddComponent<Rigidbody2D>().gravityScale = DataManager.GScale;
        MyAudioManager.Instance.Play(AudioName.PistolOnFloorName, Weapon.transform.position, false, false);
        Destroy(Weapon, 5f);
    }
}
