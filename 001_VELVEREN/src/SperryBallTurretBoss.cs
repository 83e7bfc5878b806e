/*
 * Runs a boss enemy that swings a ball turret and picks among three attacks: falling bombs,
 * missiles, and a shielded machine-gun sweep. The nested MoveState starts an attack whenever the
 * shared _attackInvokeTimer runs out. Animation triggers then lead to Attack and SkillEnd calls,
 * which choose the next attack and reset the timer. Update counts the timer down only after
 * StartOver sets readyToWork. Death goes through OnDeath into DeathState, which throws the parts
 * loose, turns off the colliders and schedules the object to be destroyed.
 */
using UnityEngine;

using OBTETIA.Util;
using AW.Protobuf;

public class SperryBallTurretBoss : EnemyBase
{
    /// <summary>
    /// Attack scheduler. isAttacking blocks a new attack until SkillEnd reports that the current
    /// one finished, and currAttackType holds the attack that fires next.
    /// </summary>
    internal class MoveState : FSMState
    {
        SperryBallTurretBoss target;
        SperryBallTurretBossAttackType currAttackType;
        bool isAttacking;
        /// <summary>
        /// Counts the HP-triggered shoot attacks. 0 means none yet, 1 means the 60% one fired and 2
        /// means the 20% one fired, so each threshold fires once.
        /// </summary>
        int shootSkillCount;
        bool isWaitting;

        public MoveState(SperryBallTurretBoss target)
        {
            stateID = StateID.Z_Move;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // firstSet is cleared here, so entering the state again does not reset the shoot count
            // or reroll the opening attack.
            if (firstSet)
            {
                shootSkillCount = 0;
                firstSet = false;
                target._attackInvokeTimer = 0.3f;
                // The int overload of Random.Range excludes its maximum, so the opening attack is
                // enum value 1 or 2.
                currAttackType = (SperryBallTurretBossAttackType)UnityEngine.Random.Range(1, 3);
                // The attack point found here stays as the aim reference: Missile and DropBomb
                // both aim at its CarPoint.
                target._hitTargetAgent = RoutePointManager.Instance.GetPointByDistance(RoutePointType.EnemyAttackPoint, 1000, target.FootPoint.position) as EnemyAttackPoint;
            }
        }

        public override void DoUpdate()
        {
            target.prevPoint = target.transform.position;

            // An attack starts once the timer reaches zero and none is running. The timer keeps
            // counting below zero while an attack runs, but it is reset in SkillEnd.
            if (target._attackInvokeTimer <= 0 && !isAttacking)
            {
                isAttacking = true;
                isWaitting = false;
                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.BallBossMove), target.transform.position, false, false);
                switch (currAttackType)
                {
                    case SperryBallTurretBossAttackType.FallBomb:
                        target.Unflash();
                        target.animator.SetTrigger(target.FallSkillName);
                        break;
                    case SperryBallTurretBossAttackType.Missile:
                        target.Unflash();
                        target.animator.SetTrigger(target.MissileName);
                        break;
                    case SperryBallTurretBossAttackType.Shoot:
                        // The shoot attack raises the shield and turns on the animator's shoot
                        // bool. ResumeSheild also resets the sweep speed and direction that
                        // ShootMove uses on each following frame.
                        target.animator.SetBool(target.ShootName, true);
                        MyAudioManager.Instance.Play(AudioName.BallBossShield, target.transform.position, false, false);
                        target.ResumeSheild();
                        break;
                }
            }

            // Bombs and missiles are driven entirely by animation events. Only the shoot sweep
            // needs a per-frame step.
            if (isAttacking)
            {
                switch (currAttackType)
                {
                    case SperryBallTurretBossAttackType.FallBomb:

                        break;
                    case SperryBallTurretBossAttackType.Missile:

                        break;

                    case SperryBallTurretBossAttackType.Shoot:
                        target.ShootMove();
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the next attack and its delay. HP thresholds come first, then FallBomb and Missile
        /// alternate, and a random pick follows a shoot attack.
        /// </summary>
        public void SkillEnd()
        {
            if (isAttacking)
            {
                isAttacking = false;
                // For example, if _attackInvokeFloat were 0.2 with _attackNextInvoke at 1.5, the
                // delay would fall between 1.5*0.8 = 1.2 s and 1.5*1.2 = 1.8 s.
                target._attackInvokeTimer = target._attackNextInvoke * target.GetRandom((1 - target._attackInvokeFloat), (1 + target._attackInvokeFloat));
                // With _maxHP 1000, HP at 550 passes the 600 check and forces a shoot attack after
                // 0.6 s. If HP had already fallen to 150, this branch still fires first and the
                // 20% shoot attack waits for the next SkillEnd.
                if (target._hp <= target._maxHP * 0.6f && shootSkillCount == 0)
                {
                    shootSkillCount = 1;
                    target._attackInvokeTimer = 0.6f;
                    currAttackType = SperryBallTurretBossAttackType.Shoot;
                }
                else if (target._hp <= target._maxHP * 0.2f && shootSkillCount == 1)
                {
                    shootSkillCount = 2;
                    target._attackInvokeTimer = 0.6f;
                    currAttackType = SperryBallTurretBossAttackType.Shoot;
                }
                else if (currAttackType == SperryBallTurretBossAttackType.FallBomb)
                {
                    currAttackType = SperryBallTurretBossAttackType.Missile;
                }
                else if (currAttackType == SperryBallTurretBossAttackType.Missile)
                {
                    currAttackType = SperryBallTurretBossAttackType.FallBomb;
                }
                else
                {
                    // Reached only after a shoot attack. It returns the rotation to a random
                    // attack.
                    currAttackType = (SperryBallTurretBossAttackType)target.GetRandom(1, 3);
                }
            }
        }

        public void TransitionToDeath()
        {
            fsm.PerformTransition(Transition.Z_NeedDeath);
        }

        /// <summary>
        /// Puts the animator back to normal playback speed for whatever state comes next.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            target.animator.speed = 1;
        }
    }


    /// <summary>
    /// Terminal state. All the death work happens once on entry, and the per-frame update does
    /// nothing.
    /// </summary>
    internal class DeathState : FSMState
    {
        SperryBallTurretBoss target;
        bool isBurning;
        Vector3 firstPoint;
        Vector3 secondPoint;
        float changeDirctTimer;
        float changeDirctTime;

        public DeathState(SperryBallTurretBoss target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }

        /// <summary>
        /// Plays the explosion effects at the ball, then tears down the boss. The order matters:
        /// parts are thrown loose while the colliders they must ignore are still set up, and then
        /// the colliders are turned off.
        /// </summary>
        public override void DoBeforeEntering()
        {
            ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileHit, target.Ball.position, 5);
            ParticlesManager.Instance.CreateParticle(ParticlesManager.Stone, target.Ball.position, 5);
            VibrationDemo.Instance.BomberShake(0.5f);
            MyAudioManager.Instance.Play(AudioName.BigBoom, target.Ball.position, 1, 1.25f, false, false);
            MyAudioManager.Instance.Play(AudioName.CanWallDeath, target.Ball.position, 1, 0.5f, false, false);

            isBurning = false;
            float deleteObjTime;
            // When the frame rate is at or below 40, a separate delete time from DataManager is
            // used.
            if (UnityAllScenesSingleton<GlobalManager>.Instance.f_FPS <= 40f) { deleteObjTime = DataManager.EnemyDeleteTimeLowFPs; }
            else { deleteObjTime = DataManager.EnemyDeleteTime; }

            target.DecouplePrimaryEnd();

            target.RemoveAllCollider();

            // Destruction is delayed, so RelieveSelf and EnemyDeath below still run against a live
            // object.
            UnityEngine.Object.Destroy(target.gameObject, deleteObjTime);

            target.RelieveSelf();
            EnemyManager.Instance.EnemyDeath(target, target.IsDe);
        }

        public override void DoUpdate()
        {
        }

        void CheckDirt()
        {
            float dirct = Tools.Angle_360(secondPoint, firstPoint);
            if (dirct > -90f && dirct <= 75f)
            {
                target.currDirt = eightDirt.back;
            }
            else if (dirct > 75f && dirct <= 90f)
            {
                target.currDirt = eightDirt.bottomBack;
            }
            else if (dirct > 90f && dirct <= 105f)
            {
                target.currDirt = eightDirt.bottomForward;
            }
            else
            {
                target.currDirt = eightDirt.forward;
            }

            target.acceleration = 0f;
            switch (target.currDirt)
            {
                case eightDirt.forward:
                    target.isDown = false;
                    break;
                case eightDirt.upperForward:
                    break;
                case eightDirt.up:
                    break;
                case eightDirt.upperBack:
                    break;
                case eightDirt.back:
                    target.isDown = false;
                    break;
                case eightDirt.bottomBack:
                    break;
                case eightDirt.down:
                    break;
                case eightDirt.bottomForward:
                    break;
                default:
                    OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }
        }
    }

    public Animator animator;
    public Collider2D BodyCollider;
    public Collider2D MissileCollider;

    SperryBallTurretBossListener listener;
    FSNSystem fsm;
    MoveState moveState;
    DeathState deathState;

    Vector3 prevPoint;

    public Transform ShootPoint1;
    public GameObject FireFlash1;
    public GameObject FireShell1;
    public Transform FireShellTarget1;
    public Transform ShootPoint2;
    public GameObject FireFlash2;
    public GameObject FireShell2;
    public Transform FireShellTarget2;

    public Sprite[] FlashTex;
    public Transform[] MissileShootPoint;
    public Transform DropBombPoint;

    public GameObject MissilePrefab;
    public GameObject BombPrefab;
    public GameObject BulletPrefab;
    public GameObject ShellPrefab;

    float ShootDamageRate;
    float MissileDamageRate;
    float BombDamageRate;

    public SpriteRenderer ShieldInner;
    public SpriteRenderer ShieldOuter;
    /// <summary>
    /// Alpha bounds for the shield pulse. The inner low and outer max are read from the sprites'
    /// starting colours in Init, and the other two are fixed fractions of 255.
    /// </summary>
    float ShieldInnerMax;
    float ShieldInnerLow;
    float ShieldOuterLow;
    float ShieldOuterMax;

    public Transform Ball;
    public Transform Hangger;

    public Vector3 BallStartPoint;
    public Vector3 HanggerStartPoint;

    public Transform MoveOverPoint;
    /// <summary>
    /// Sweep state for the shoot attack. Speed is in units per second along -x, and shootMoveBack
    /// marks the return leg.
    /// </summary>
    bool shootMoveBack;
    float shoot_acc;
    float shoot_maxSpeed;
    float shoot_currSpeed;

    bool isShiedAlphaAdd;

    public GameObject[] Parts;

    public GameObject FallSmokes;
    public GameObject[] FollowSmokes;

    /// <summary>
    /// Animator parameter names. ShootName and StartShootName hold the same string.
    /// </summary>
    private string FallSkillName = "fallSkill";
    private string ShootSkillName = "shootSkill";
    private string ShootName = "shoot";
    private string MissileName = "missileSkill";
    private string StartShootName = "shoot";
    private string BigHitName = "hit";

    public SperryBallTurretBoss()
    {
    }


    public override void Init(ItemData data, AW.Protobuf.EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {

        // Sweep tuning: it starts at 0.8, gains 2 per second and caps at 2.4. Damage rates scale
        // _damage per weapon: bullets 0.25×, missiles 1×, bombs 1.5×.
        shoot_acc = 2;
        shoot_maxSpeed = 2.4f;
        shoot_currSpeed = 0.8f;
        shootMoveBack = false;

        ShootDamageRate = 0.25f;
        MissileDamageRate = 1f;
        BombDamageRate = 1.5f;

        // These are read before base.Init, so they capture the shield sprites' starting alpha as
        // set up in the scene.
        ShieldInnerMax = 200 / 255f;
        ShieldInnerLow = ShieldInner.color.a;
        ShieldOuterLow = 15 / 255f;
        ShieldOuterMax = ShieldOuter.color.a;

        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        Shied.SetActive(false);

        _isKickBack = false;
        _isRaging = false;
        _speedRate = 1;


        // The listener is added to the animator's object and owned by this boss.
        listener = animator.gameObject.AddComponent<SperryBallTurretBossListener>();
        listener.SetOwner(this);

        startScaleX = transform.localScale.x;
        startPos = RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, 99);

        _bodyHitRate = 1;

        _attRange = UnityEngine.Random.Range(2.2f, 2.5f);


        MaxAttackRange = 2.8f;

        SetCollider(MissileCollider);
        SetCollider(BodyCollider);
        _attackNextInvoke = 1.5f;
        // The first attack waits for _attackNextInvoke scaled by a random factor around 1.
        // MoveState's first entry in InitFSM below then overrides this with 0.3 s.
        _attackInvokeTimer = _attackNextInvoke * GetRandom((1 - _attackInvokeFloat), (1 + _attackInvokeFloat));

        transform.position = startPos.position;

        // Update does nothing until StartOver sets this flag, so the timer and state machine are
        // frozen until then.
        readyToWork = false;

        Turn();
        InitFSM();

        SetHPBarlayer();

        // The shield HP bar stays hidden until ResumeSheild shows it for a shoot attack.
        ShieldHPSlider.parent.gameObject.SetActive(false);
    }

    void Awake()
    {

    }

    void Start()
    {

    }

    // Update is called once per frame
    new void Update()
    {
        // Pausing stops the timer, the state update and the hit checks together.
        if (readyToWork && !GameUIManager.Instance.isPause)
        {
            HpCheckChanged();
            if (HPSlider != null)
                ChangeHpBar();

            if (ShieldHPSlider != null)
                ChangeShieldHpBar();

            SheildUpdate();

            float tempDeltaTime = Time.deltaTime;
            // Caps a long frame at 0.05 s. A 0.2 s hitch advances the attack timer by only 0.05 s.
            if (tempDeltaTime >= 0.05f)
            {
                tempDeltaTime = 0.05f;
            }
            _attackInvokeTimer -= tempDeltaTime;
            fsm.CurrentState.DoUpdate();
            HitCheck();
        }

    }

    /// <summary>
    /// While the shield is active, the inner and outer sprite alphas pulse in opposite directions.
    /// Each step is 0.8 of its range per second, so a full swing takes about 1.25 s.
    /// </summary>
    void SheildUpdate()
    {
        if (Shied.active)
        {
            float innerDis = ShieldInnerLow - ShieldInnerMax;
            float outerDis = ShieldOuterMax - ShieldOuterLow;

            float speedSet = 0;
            // When the inner starting alpha is below 200/255, innerDis is negative, so a speed of
            // -0.8 raises the inner alpha until it passes ShieldInnerMax. The outer alpha falls at
            // the same time, then the direction flips.
            if (isShiedAlphaAdd)
            {
                speedSet = -0.8f;
                if (ShieldInner.color.a > ShieldInnerMax)
                {
                    isShiedAlphaAdd = false;
                }
            }
            else
            {
                speedSet = 0.8f;
                if (ShieldInner.color.a < ShieldInnerLow)
                {
                    isShiedAlphaAdd = true;
                }
            }
            ShieldInner.color = new Color(ShieldInner.color.r, ShieldInner.color.g, ShieldInner.color.b, ShieldInner.color.a + (speedSet * innerDis) * Time.deltaTime);
            ShieldOuter.color = new Color(ShieldOuter.color.r, ShieldOuter.color.g, ShieldOuter.color.b, ShieldOuter.color.a + (speedSet * outerDis) * Time.deltaTime);
        }
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Marks the boss ready and records the rest positions. BallStartPoint ends as the animator's
    /// position, which is the point ShootMove returns to.
    /// </summary>
    public void StartOver()
    {
        readyToWork = true;
        BallStartPoint = Ball.position;
        HanggerStartPoint = Hangger.position;
        BallStartPoint = animator.transform.position;
    }

    public void StartFall()
    {

    }


    /// <summary>
    /// Replaces each part with a physics clone at the same world position. The clone ignores the
    /// boss colliders, is pushed away from a point below and to the left of the body, and the
    /// original is hidden.
    /// </summary>
    public void DecouplePrimaryEnd()
    {
        DeathParStart();

        for (int i = 0; i < Parts.Length; i++)
        {
            GameObject part = GameObject.Instantiate(Parts[i]);
            // The clone goes under the boss's parent, so the original's world scale is copied into
            // the clone's local scale to keep its size.
            Vector3 scale = Parts[i].transform.lossyScale;
            part.transform.parent = transform.parent;
            part.transform.localScale = scale;
            part.transform.position = Parts[i].transform.position;


            part.GetComponent<Collider2D>().enabled = true;
            part.AddComponent<Rigidbody2D>().gravityScale = DataManager.GScale;
            Physics2D.IgnoreCollision(part.GetComponent<Collider2D>(), BodyCollider);
            Physics2D.IgnoreCollision(part.GetComponent<Collider2D>(), MissileCollider);
            // Impulse of 12 along the unit vector from (body - (1.5, 2)) to the part, so parts fly
            // outward and upward from below the body.
            Vector2 dirct = (Parts[i].transform.position - (BodyCollider.transform.position + new Vector3(-1.5f, -2f, 0))).normalized;
            part.GetComponent<Rigidbody2D>().AddForce(dirct * 12, ForceMode2D.Impulse);

            Parts[i].SetActive(false);
        }
    }

    public void DeathParStart()
    {
        FallSmokes.SetActive(true);
        foreach (var item in FollowSmokes)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Shoot sweep. The ball accelerates toward -x until it passes MoveOverPoint, then brakes at
    /// twice the rate and reverses. The return speed is capped at 1.5× the max and the sweep ends
    /// at the start point.
    /// </summary>
    private void ShootMove()
    {
        if (shootMoveBack)
        {
            Unflash();
            // From 2.4 the speed loses 4 per second, so it reaches 0 after 0.6 s and the -3.6 cap
            // after 1.5 s. A negative speed moves the ball back toward +x.
            shoot_currSpeed -= shoot_acc * Time.deltaTime * 2;
            if (shoot_currSpeed <= -shoot_maxSpeed * 1.5f)
            {
                shoot_currSpeed = -shoot_maxSpeed * 1.5f;
            }
        }
        else
        {
            shoot_currSpeed += shoot_acc * Time.deltaTime;
            if (shoot_currSpeed >= shoot_maxSpeed)
            {
                shoot_currSpeed = shoot_maxSpeed;
            }
        }

        animator.transform.position += new Vector3(-1, 0, 0) * shoot_currSpeed * Time.deltaTime;
        if (shootMoveBack)
        {
            // Snapping to BallStartPoint before SkillEnd keeps a fast return from overshooting the
            // rest position.
            if (animator.transform.position.x >= BallStartPoint.x)
            {
                animator.transform.position = BallStartPoint;
                SkillEnd(SperryBallTurretBossAttackType.Shoot);
            }
        }
        else
        {
            if (animator.transform.position.x <= MoveOverPoint.position.x)
            {
                shootMoveBack = true;
            }
        }
    }

    /// <summary>
    /// Called for the attacks' firing points. It does nothing once the boss is dead.
    /// </summary>
    public void Attack(SperryBallTurretBossAttackType type)
    {
        if (_isDeath)
        {
            return;
        }

        switch (type)
        {
            case SperryBallTurretBossAttackType.Missile:
                Missile();

                break;
            case SperryBallTurretBossAttackType.Shoot:
                Shoot();
                break;
            case SperryBallTurretBossAttackType.FallBomb:
                DropBomb();
                break;
        }
    }

    public void Unflash()
    {
        FireFlash1.SetActive(false);
        FireFlash2.SetActive(false);
    }

    /// <summary>
    /// Runs at the end of every attack. It reschedules only while in MoveState, so a skill end
    /// after death does not restart the cycle.
    /// </summary>
    public void SkillEnd(SperryBallTurretBossAttackType type)
    {
        if (fsm.CurrentState == moveState)
        {
            moveState.SkillEnd();
        }

        Unflash();
        animator.SetBool(ShootName, false);

        switch (type)
        {
            case SperryBallTurretBossAttackType.Missile:
                break;
            case SperryBallTurretBossAttackType.Shoot:
                break;
            case SperryBallTurretBossAttackType.FallBomb:
                break;
        }
    }

    /// <summary>
    /// Fires one bullet from each barrel. Each barrel spawns a shell and a random flash, and each
    /// bullet is aimed along the vector from its shoot point to its flash.
    /// </summary>
    public void Shoot()
    {
        CreateShell(1);
        MyAudioManager.Instance.Play(AudioName.SperryBallMachineGunName, transform, false, false);
        FlashFireImagePlay(1);
        Vector3 relativePos = FireFlash1.transform.position - ShootPoint1.position;
        Quaternion rotation = Quaternion.FromToRotation(Vector3.right, relativePos);

        // Roll correction about the rotated forward axis, by the angle between world up and world
        // up projected off that axis. For a direction in the XY plane the axis is world forward
        // and the angle is 0.
        Vector3 axis = rotation * Vector3.forward;
        Vector3 up = Vector3.up;
        float dot = Vector3.Dot(axis, up);
        Vector3 projectedUp = up - axis * dot;
        projectedUp.Normalize();
        float cos = Vector3.Dot(projectedUp, up);
        float angle = Mathf.Acos(cos) * Mathf.Rad2Deg;
        Quaternion q = Quaternion.AngleAxis(angle, axis);
        Quaternion ret = q * rotation;

        GameObject bullet = GameObject.Instantiate(BulletPrefab);

        bullet.transform.position = ShootPoint1.position;
        bullet.transform.rotation = ret;
        // Each bullet deals a quarter of _damage and is destroyed after 5 s if it still exists.
        bullet.GetComponent<EnemyAk47Bullet>().Init(45, _damage * ShootDamageRate, BulletType.MG42);
        GameObject.Destroy(bullet, 5f);

        CreateShell(2);
        FlashFireImagePlay(2);
        relativePos = FireFlash2.transform.position - ShootPoint2.position;
        rotation = Quaternion.FromToRotation(Vector3.right, relativePos);

        axis = rotation * Vector3.forward;
        up = Vector3.up;
        dot = Vector3.Dot(axis, up);
        projectedUp = up - axis * dot;
        projectedUp.Normalize();
        cos = Vector3.Dot(projectedUp, up);
        angle = Mathf.Acos(cos) * Mathf.Rad2Deg;
        q = Quaternion.AngleAxis(angle, axis);
        ret = q * rotation;

        bullet = GameObject.Instantiate(BulletPrefab);
        bullet.transform.position = ShootPoint2.position;
        bullet.transform.rotation = ret;
        bullet.GetComponent<EnemyAk47Bullet>().Init(45, _damage * ShootDamageRate, BulletType.MG42);
        GameObject.Destroy(bullet, 5f);
    }

    /// <summary>
    /// Spawns an ejected casing with a random ±50° spin, pushed toward its target point.
    /// </summary>
    public void CreateShell(int index)
    {
        if (index == 1)
        {
            GameObject shell = GameObject.Instantiate<GameObject>(ShellPrefab);

            shell.transform.position = FireShell1.transform.position;
            shell.transform.rotation = FireShell1.transform.rotation;
            float rotZ = UnityEngine.Random.Range(-50, 50f);
            shell.transform.rotation = shell.transform.rotation * Quaternion.Euler(new Vector3(0, 0, rotZ));

            // (FireShell - target) * -600 equals (target - FireShell) * 600, so the casing is
            // pushed toward FireShellTarget with a random horizontal jitter of ±100.
            shell.GetComponent<Rigidbody2D>().AddForce((FireShell1.transform.position - FireShellTarget1.position) * -600 + new Vector3(UnityEngine.Random.Range(-100, 100f), 0, 0));
            shell.GetComponent<Shell>().Init(rotZ, "");
            GameObject.Destroy(shell, 5f);
        }
        else
        {
            GameObject shell = GameObject.Instantiate<GameObject>(ShellPrefab);

            shell.transform.position = FireShell2.transform.position;
            shell.transform.rotation = FireShell2.transform.rotation;
            float rotZ = UnityEngine.Random.Range(-50, 50f);
            shell.transform.rotation = shell.transform.rotation * Quaternion.Euler(new Vector3(0, 0, rotZ));

            shell.GetComponent<Rigidbody2D>().AddForce((FireShell2.transform.position - FireShellTarget2.position) * -600 + new Vector3(UnityEngine.Random.Range(-100, 100f), 0, 0));
            shell.GetComponent<Shell>().Init(rotZ, "");
            GameObject.Destroy(shell, 5f);
        }
    }

    /// <summary>
    /// After the base handling, a shield HP of zero or less breaks the shield.
    /// </summary>
    public override void ShieldGetHit(float damage)
    {
        base.ShieldGetHit(damage);

        if (currShiedHP <= 0)
        {
            ShieldBreak();
        }
    }

    protected override void ShieldPhysics()
    {
        Shied.SetActive(false);
    }

    protected override void PlayBeHitSound(Vector3 pos)
    {
    }

    /// <summary>
    /// Breaking the shield cuts the sweep short: the gun stops and the return leg starts
    /// immediately.
    /// </summary>
    private void ShieldBreak()
    {
        ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileHit, Ball.position, 5);
        VibrationDemo.Instance.BomberShake(0.3f);

        MyAudioManager.Instance.Play(AudioName.BigBoom, Ball.position, 0.6f, 1.75f, false, false);

        animator.SetTrigger(BigHitName);
        animator.SetBool(ShootName, false);
        Unflash();
        shootMoveBack = true;
    }

    /// <summary>
    /// Resets the sweep to its forward leg at starting speed. Shield HP becomes ShiedHPPercent of
    /// max HP, so 0.3 with 1000 max HP gives 300.
    /// </summary>
    public void ResumeSheild()
    {
        shootMoveBack = false;
        if (Shied != null)
        {
            shoot_currSpeed = 0.8f;
            currShiedHP = ShiedHPPercent * _maxHP;
            ShieldHPSlider.parent.gameObject.SetActive(true);
            Shied.SetActive(true);
        }
    }

    public void PlayMoveSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.BallBossMove), transform.position, false, false);
    }

    /// <summary>
    /// Shows one barrel's flash with a random sprite from FlashTex. Unflash hides both.
    /// </summary>
    public void FlashFireImagePlay(int index)
    {
        Sprite changeSprite = FlashTex[UnityEngine.Random.Range(0, FlashTex.Length)];

        if (index == 1)
        {
            FireFlash1.SetActive(true);
            FireFlash1.GetComponent<SpriteRenderer>().sprite = changeSprite;
        }
        else
        {
            FireFlash2.SetActive(true);
            FireFlash2.GetComponent<SpriteRenderer>().sprite = changeSprite;
        }
    }

    /// <summary>
    /// Launches one missile from a randomly chosen shoot point.
    /// </summary>
    private void Missile()
    {
        GameObject missile = GameObject.Instantiate(MissilePrefab);
        Transform shootPoint = MissileShootPoint[GetRandom(0, MissileShootPoint.Length)];
        missile.transform.position = shootPoint.position;
        missile.transform.rotation = shootPoint.rotation;

        MyAudioManager.Instance.Play(AudioName.MissileLaunchName, transform, 0.7f, 1.3f, false, false);
        // Aim is the car point plus a random share of the launch-to-car vector plus a random
        // vertical offset. With the car at (0,0), launch at (5,3), factors 0.2 and 1: (-1,-0.6) +
        // (0,1) = (-1,0.4).
        missile.GetComponent<ThrowenMissile>().InitMissile(
            missile.transform.position,
            _hitTargetAgent.CarPoint.position +
            (_hitTargetAgent.CarPoint.position - missile.transform.position) * GetRandom(-0.15f, 0.25f) +
            new Vector3(0, 1f, 0) * GetRandom(-1.5f, 2.5f),
            _damage * MissileDamageRate,
            ThrowenMissileType.Elegant,
            1);
    }

    /// <summary>
    /// Drops a bomb from DropBombPoint aimed slightly past the car.
    /// </summary>
    private void DropBomb()
    {
        GameObject bomb = GameObject.Instantiate(BombPrefab);
        bomb.transform.position = DropBombPoint.position;
        // The car-minus-drop vector scaled by 0.05–0.15 is added. A drop at (4,5) toward a car at
        // (0,0) with 0.1 lands around (-0.4,-0.5).
        bomb.GetComponent<ThrowenBomb>().Init(
            bomb.transform.position,
            _hitTargetAgent.CarPoint.position + (_hitTargetAgent.CarPoint.position - bomb.transform.position) * UnityEngine.Random.Range(0.05f, 0.15f),
            _damage * BombDamageRate);
    }

    protected override void SetHPBarlayer()
    {
    }

    private void Turn()
    {
    }

    /// <summary>
    /// Lets the current state clean up when the object is destroyed, including the delayed destroy
    /// scheduled in DeathState.
    /// </summary>
    void OnDestroy()
    {
        fsm.CurrentState.DoDestroy();
    }

    /// <summary>
    /// Only MoveState has a Z_NeedDeath transition, so this moves Move into Death.
    /// </summary>
    public override void OnDeath()
    {
        fsm.PerformTransition(Transition.Z_NeedDeath);
    }

    public override void RemoveAllCollider()
    {
        RemoveChildCollider(animator.gameObject);
    }

    private void RemoveChildCollider(GameObject parentGameObject)
    {
        BodyCollider.enabled = false;
        MissileCollider.enabled = false;
    }

    public override void AddParticles(EnemyPart part, Vector3 pos, Vector3 dirct, int size)
    {
    }

    protected void InitFSM()
    {
        fsm = new FSNSystem();
        moveState = new MoveState(this);
        deathState = new DeathState(this);
        // Death is the end state and has no outgoing transitions.
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);

        fsm.AddState(moveState);
        fsm.AddState(deathState);
        fsm.Start(StateID.Z_Move);
    }
}
