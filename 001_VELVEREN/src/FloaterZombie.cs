/*
 * Drives a balloon-borne enemy through a four-state machine built in Start. It spawns just outside
 * the camera area, flies along curved paths toward the nearest survivor's head, and hovers around
 * that head, firing bullets on an animation event. When killed it falls or floats away. The nested
 * states share the zombie's path fields (b_movePoints, b_index, b_pointCount and the three curve
 * points); each state rebuilds the path and then uses one point per Update. Spine completion
 * events and 2D collisions feed back into the attack and death states, and entering MoveState
 * relies on the spawn point, speed and path list that Init sets up.
 */
using Spine.Unity;

using System.Collections.Generic;
using UnityEngine;

public class FloaterZombie :EnemyBase
{
    /// <summary>
    /// Prefab instantiated at ShootPoint each time the attack animation raises its attack event.
    /// </summary>
    public GameObject Bullet;
    public Transform ShootPoint;
    /// <summary>
    /// Balloon that stays hidden until a rope death; it is then shown, detached from the zombie and
    /// sent drifting upward.
    /// </summary>
    public GameObject Ballon;

    /// <summary>
    /// Spine animation names; IdleName and MoveName both point to the same walk loop.
    /// </summary>
    private string HeadDeathName = "Death_Head";
    private string NormalDeathName = "Death_Normal";
    private string BombDieBackName = "Death_BoomBack";
    private string BombDieFrontName = "Death_BoomFront";
    private string DownStartName = "Down";
    private string DownName = "Down2";
    private string DownEndName = "Down3";
    private string LeaveWithoutHead = "Leave";
    private string LeaveWithHead = "Leave2";
    private string BeHit = "BeHit";
    private string IdleName = "Walk";
    private string MoveName = "Walk";
    private string AttName = "Attack";
    private string Burning = "Burning";


    /// <summary>
    /// Disabled in Init and enabled only for rope or balloon deaths, so ground contact only matters
    /// while the body is falling.
    /// </summary>
    private Collider2D collider;


    private string AttackEventName = "Event_Att";

    private FSNSystem fsm;
    /// <summary>
    /// Nearest survivor, refreshed each time MoveState or AttState rebuilds its path; null when
    /// none is found.
    /// </summary>
    private SurvivorBase _hitTarget;

    /// <summary>
    /// Hover extents used by AttState, derived from _attRange in Init.
    /// </summary>
    private float patrolWidth;
    private float patrolHeight = 0;
    private float patrolSpeed = 0;
    private float inWidth;
    /// <summary>
    /// Control points of the quadratic curve being flown: start, bend and end. b_thirdPoint also
    /// carries the spawn point from RandomStartPos into the first MoveState entry.
    /// </summary>
    private Vector3 b_firstPoint;
    private Vector3 b_secondPoint;
    private Vector3 b_thirdPoint;
    /// <summary>
    /// Precomputed positions along the current curve; b_index is the next one to apply and
    /// b_pointCount is how many there are.
    /// </summary>
    private List<Vector3> b_movePoints;
    private int b_pointCount;
    private int b_index;
    /// <summary>
    /// Position before the last step; its difference from the current position becomes the
    /// per-frame velocity the body keeps on head and ordinary deaths.
    /// </summary>
    private Vector3 b_prevPos;
    /// <summary>
    /// Small acceleration factor for death motion: upward lift for floating deaths, and a
    /// multiplier on gravity for falls.
    /// </summary>
    private float b_fF;

    private MoveState moveState;
    private AttState attState;
    private DeathState deathState;
    private IdleState idleState;

    public FloaterZombie() { }


    public override void Init(AW.Protobuf.ItemData data,
                                AW.Protobuf.EnemyData enemyData,
                                bool needMove,
                                int typeSet = 0,
                                int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);

        // The collider starts off; DeathState turns it on only for rope and balloon deaths.
        collider = GetComponent<Collider2D>();
        collider.enabled = false;

        b_movePoints = new List<Vector3>();
        // Random flight speed; it divides the path point count and also becomes the walk
        // animation's time scale.
        _speed = GetRandom(enemyData.MinSpeed, enemyData.MaxSpeed);

        startPos = RouteManager.Instance.GetPointByIndex(routeIndex, data.startIndex);


        RandomStartPos(); //开始的随机位置

        _bodyHitRate = 1.0f;
        _ArmHitRate = 0.8f;
        _LegHitRate = 0.8f;
        _HeadHitRate = 4.0f;
        _attRange = 4f;
        MaxAttackRange = 6f;
        _damage = 1.5f;

        // With _attRange 4, patrolWidth is about 5.63 and patrolHeight about 2.82.
        patrolWidth = _attRange / 1.42f * 2;
        patrolHeight = _attRange / 1.42f;
        patrolSpeed = 0.5f;
        inWidth = Screen.width;


        b_fF = 0.02f;
    }

    private void RandomStartPos()
    {
        // Spawn side: 1 is left, 2 and 3 are above the top edge to the left or right of center, 4
        // is right. Any other value only logs an error and leaves b_thirdPoint unchanged.
        int type = GetRandom(3, 5);
        float x = GetRandom(0.3f, 1.0f);
        float y = GetRandom(0.0f, 0.5f);

        Vector3 hittarget = SurvivorMananger.Instance.GetNearlySurvivor(Camera.main.transform.position).transform.position;

        SpwanPoint centerPoint = GameSceneManager.Instance.CameraArea;
        Vector3 centerPos = centerPoint.transform.position;
        float leftLimit = centerPoint.GetLeftLimit();
        float rightLimit = centerPoint.GetRightLimit();
        float upLimit = centerPoint.GetUpLimit();
        float downLimit = centerPoint.GetDownLimit();


        float widthLimit = rightLimit - leftLimit;
        float heightLimit = upLimit - downLimit;

        // Fractions become distances in the camera area. For example, width 20 and x factor 0.5
        // give 10, so type 3 spawns 5 units right of center and 0.3 above the top edge.
        x = widthLimit * x;
        y = heightLimit * y;

        if (type == 1)
        {
            // Half a unit past the left limit keeps the spawn just outside the camera area; z
            // comes from the route start point.
            b_thirdPoint = new Vector3(leftLimit - (0.5f), centerPos.y + y, startPos.position.z);
        }
        else if (type == 2)
        {
            b_thirdPoint = new Vector3(centerPos.x - x / 2, upLimit + 0.3f, startPos.position.z);
        }
        else if (type == 3)
        {
            b_thirdPoint = new Vector3(centerPos.x + x / 2, upLimit + 0.3f, startPos.position.z);
        }
        else if (type == 4)
        {
            b_thirdPoint = new Vector3(rightLimit + (0.5f), centerPos.y + y, startPos.position.z);
        }
        else
        {
            Debug.LogError("?");
        }
    }

    private void Awake()
    {
    }


    private void Start()
    {
        InitFSM();
    }

    private void Update()
    {
        // readyToWork comes from EnemyBase; until it is set, no state update runs even though the
        // machine exists.
        if (readyToWork)
        {
            fsm.CurrentState.DoUpdate();
        }
    }

    private void FixedUpdate()
    {
    }

    private void OnDestroy()
    {
        // Unhooks the Spine listeners added in InitFSM and lets the current state remove its own
        // handlers, so the animation state keeps no callbacks into a destroyed zombie.
        _animation.AnimationState.Complete -= OnAnimationCompleted;
        _animation.AnimationState.Start -= OnAnimationStarted;

        fsm.CurrentState.DoDestroy();
    }

    //动画监听---------------------------------------------------------
    void OnAnimationCompleted(Spine.TrackEntry state)
    {
        // The attack animation loops, so this fires at the end of each attack cycle and gives
        // AttState a chance to leave.
        if (state.animation.Name == AttName)
        {
            if (fsm.CurrentState.ID == StateID.Z_Attack)
            {
                attState.CheckTransitionToWalk();
            }
        }
        else if (state.animation.name == HeadDeathName ||
            state.animation.name == NormalDeathName ||
            state.animation.name == DownStartName ||
            state.animation.name == DownStartName)
        {
            // When a death or first fall animation ends, DeathState switches to its follow-up
            // animation and, for rope and balloon deaths, starts the fall.
            if (fsm.CurrentState.ID == StateID.Z_Death)
            {
                deathState.ChangeAnim();
            }
        }
    }

    void OnAnimationStarted(Spine.TrackEntry state)
    {
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Layer 8 contact counts only during death; the collider is destroyed afterwards so the
        // landing runs once.
        if (collision.gameObject.layer == 8 && fsm.CurrentState.ID == StateID.Z_Death)
        {
            deathState.TriggerGround();
            Destroy(collider);
        }
    }
    protected void InitFSM()
    {
        // States and their transitions are registered before fsm.Start, and MoveState is the entry
        // state. DeathState and IdleState get no outgoing transitions.
        fsm = new FSNSystem();
        moveState = new MoveState(this);
        attState = new AttState(this);
        deathState = new DeathState(this);
        idleState = new IdleState(this);

        moveState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);

        attState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        attState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        moveState.AddTransition(Transition.Z_CantFindTarget, StateID.Z_Idle);

        fsm.AddState(moveState);
        fsm.AddState(attState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);

        fsm.Start(StateID.Z_Move);

        // Listeners are attached after the machine starts; OnDestroy removes them.
        _animation.AnimationState.Complete += OnAnimationCompleted;
        _animation.AnimationState.Start += OnAnimationStarted;
    }

    protected override bool SpecialCheck(EnemyPart part, float damage)
    {
        // Hitting the rope or the balloon kills outright whatever the damage. It records which one
        // was hit for DeathState's animation choice and unregisters the SkeletonUtility bones;
        // other parts return false.
        switch (part)
        {
            case EnemyPart.ROPE:
                _hp = 0;
                _isDeath = true;
                _finalBehitPart = EnemyHitType.Rope;   // 绳子断了           
                needMove = true;
                GetComponent<SkeletonUtility>().UnregisterAllBone();
                return true;
            case EnemyPart.BALLOON:
                _hp = 0;
                _isDeath = true;
                _finalBehitPart = EnemyHitType.Balloon;            	// 气球被击破
         		needMove = true;
                GetComponent<SkeletonUtility>().UnregisterAllBone();
                return true;
        }
        return false;
    }

    #region
    /// <summary>
    /// Flight toward the nearest survivor's head; a new curved path is built whenever the current
    /// one is used up.
    /// </summary>
    internal class MoveState : FSMState
    {
        private FloaterZombie target;

        public MoveState(FloaterZombie target)
        {
            stateID = StateID.Z_Move;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // 随机位置出生

            if (firstSet)
            {
                // On the first entry only, the zombie is placed at the spawn point chosen by
                // RandomStartPos. This must come before FindWay, which overwrites b_thirdPoint.
                firstSet = false;
                target.isDown = false;
                target.transform.position = target.b_thirdPoint;

                target.b_prevPos = target.transform.position;
                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieCry, -1), target.transform.position, false, false);
            }

            FindWay();
        }

        public override void DoUpdate()
        {
            // One stored point per frame; once the list is spent, a new path starts from wherever
            // the zombie now is.
            if (target.b_index < target.b_pointCount)
            {
                Move();
            }
            else
            {
                FindWay();
            }
            if (target._hitTarget == null)
            {
                CheckTransitionToDeath();
                return;
            }
            // Switches to attack within _attRange (4) of the head, while AttState leaves only
            // beyond MaxAttackRange (6), so distances between 4 and 6 keep whichever state is
            // current.
            if (Vector3.Distance(target.transform.position, target._hitTarget._headPoint.transform.position) <= target._attRange)
            {
                Debug.Log(Vector3.Distance(target.transform.position, target._hitTarget._headPoint.transform.position));
                Debug.Log(target._attRange);
                CheckTransitionToAtt();
            }
            CheckTransitionToDeath();
        }

        private void Move()
        {
            target.b_prevPos = target.transform.position;

            // Snaps straight to the next stored point, so movement per frame equals the spacing
            // between points.
            target.transform.localPosition = target.b_movePoints[target.b_index];
            target.b_index++;
        }

        private void CheckTransitionToAtt()
        {
            if (target._hitTarget != null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to att");
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
        }

        private void CheckTransitionToDeath()
        {
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
        }

        private bool FindWay()
        {
            // Retargets the nearest survivor on every rebuild; with none found, the old path and
            // index stay as they were.
            target._hitTarget = SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position);
            if (target._hitTarget == null)
                return false;
            target.b_firstPoint = target.transform.position;
            target.b_thirdPoint = new Vector3(target._hitTarget._headPoint.position.x, target._hitTarget._headPoint.position.y, target.transform.position.z);

            CheckDirt();

            // Point count is about 30 per unit of distance, divided by speed. For example, 6 units
            // at speed 2 gives 90 points, so 90 frames. A count of 0 adds no points, and DoUpdate
            // calls FindWay again the next frame.
            target.b_pointCount = Mathf.RoundToInt(Vector3.Distance(target.b_thirdPoint, target.b_firstPoint) * 30 / target._speed);

            target.b_index = 0;
            target.b_movePoints.Clear();
            for (int i = 0; i < target.b_pointCount; i++)
            {
                // De Casteljau evaluation of a quadratic Bezier at t = i/count. Because t never
                // reaches 1, the last point falls just short of b_thirdPoint.
                Vector3 pos1 = Vector3.Lerp(target.b_firstPoint, target.b_secondPoint, (float)i / target.b_pointCount);
                Vector3 pos2 = Vector3.Lerp(target.b_secondPoint, target.b_thirdPoint, (float)i / target.b_pointCount);
                Vector3 pos = Vector3.Lerp(pos1, pos2, (float)i / target.b_pointCount);
                target.b_movePoints.Add(pos);
            }
            return true;
        }

        private void CheckDirt()
        {
            // Faster zombies play their walk animation faster.
            target._animation.timeScale = target._speed;

            if (target.b_firstPoint.x - target.b_thirdPoint.x < 0)
            {
                // The bend point sits at the target's height, one third of the horizontal gap back
                // toward the start: start x 0 and end x 9 give bend x 6. Both branches compute it
                // the same way; only the facing differs.
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3, 0, 0);
                if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                {
                    target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                }
                // flipX is false when heading right and true when heading left or straight.
                target._animation.skeleton.flipX = false;
            }
            else
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3, 0, 0);
                if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                {
                    target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                }
                target._animation.skeleton.flipX = true;
            }

        }
    }
    #endregion



    #region
    /// <summary>
    /// Hovering attack: the zombie zigzags between points beside the target's head, alternating
    /// between head height and patrolHeight above it, while the looping attack animation fires
    /// bullets.
    /// </summary>
    internal class AttState : FSMState
    {
        private FloaterZombie target;
        private bool isHigh;

        public AttState(FloaterZombie target)
        {
            stateID = StateID.Z_Attack;
            this.target = target;
        }
        public override void DoBeforeEntering()
        {
            // Runs the animation at double speed during attack, replacing the speed-based scale
            // that MoveState set.
            target._animation.timeScale = 2f;
            isHigh = false;
            target._animation.AnimationState.SetAnimation(0, target.AttName, true);
            // Subscribed on every entry and removed in DoBeforeLeaving and DoDestroy, so repeated
            // entries do not stack handlers and fire extra bullets.
            target._animation.state.Event += Att;

            // Seeding b_thirdPoint with the current position makes the first hover leg start where
            // the zombie is, because FindWay copies b_thirdPoint into b_firstPoint.
            target.b_thirdPoint = target.transform.position;
            FindWay();
        }

        public override void DoUpdate()
        {
            // The death check runs first each frame; a transition here does not stop the rest of
            // this update.
            CheckTransition();
            if (target.b_index < target.b_pointCount)
            {
                Patrol();
                // 操作左右朝向
                if (target._hitTarget != null)
                {
                    // Faces the survivor's body instead of keeping the direction of travel set by
                    // CheckDirt.
                    if (target.transform.position.x - target._hitTarget.transform.position.x < 0)
                    {
                        target._animation.skeleton.flipX = false;
                    }
                    else
                    {
                        target._animation.skeleton.flipX = true;
                    }
                }
            }
            else
            {
                FindWay();
            }
        }

        private void Patrol()
        {
            target.b_prevPos = target.transform.position;

            target.transform.localPosition = target.b_movePoints[target.b_index];
            target.b_index++;
        }
        private bool FindWay()
        {
            target._hitTarget = SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position);
            if (target._hitTarget == null)
                return false;
            // Each hover leg starts where the previous leg was meant to end.
            target.b_firstPoint = target.b_thirdPoint;
            // A random factor scaled by 0.7; its sign picks which side of the head to fly to.
            float offset = target.GetRandom(-1.0f, 1.0f) * 0.7f;
            float _x = 0;
            if (isHigh)
            {
                if (offset > 0)
                {
                    // Adding ±0.3 keeps the hover point at least 0.3 patrolWidth from the head
                    // horizontally. For example, offset 0.2 gives head x + 0.5 × 5.63, about 2.8.
                    _x = target._hitTarget._headPoint.position.x + (0.3f + offset) * target.patrolWidth;
                }
                else
                {
                    _x = target._hitTarget._headPoint.position.x + (-0.3f + offset) * target.patrolWidth;
                }

                target.b_thirdPoint = new Vector3(_x, target._hitTarget._headPoint.position.y, target.transform.position.z);
                // isHigh alternates, so successive legs swap between head height and patrolHeight
                // above it.
                isHigh = false;
            }
            else
            {
                if (offset > 0)
                {
                    _x = target._hitTarget._headPoint.position.x + (0.3f + offset) * target.patrolWidth;
                }
                else
                {
                    _x = target._hitTarget._headPoint.position.x + (-0.3f + offset) * target.patrolWidth;
                }

                target.b_thirdPoint = new Vector3(_x, target._hitTarget._headPoint.position.y + target.patrolHeight, target.transform.position.z);
                isHigh = true;
            }


            CheckDirt();

            // Uses 50 points per unit over speed, against 30 in MoveState, so hover legs are flown
            // more slowly.
            target.b_pointCount = Mathf.RoundToInt(Vector3.Distance(target.b_thirdPoint, target.b_firstPoint) * 50 / target._speed);

            target.b_index = 0;
            target.b_movePoints.Clear();
            for (int i = 0; i < target.b_pointCount; i++)
            {
                Vector3 pos1 = Vector3.Lerp(target.b_firstPoint, target.b_secondPoint, (float)i / target.b_pointCount);
                Vector3 pos2 = Vector3.Lerp(target.b_secondPoint, target.b_thirdPoint, (float)i / target.b_pointCount);
                Vector3 pos = Vector3.Lerp(pos1, pos2, (float)i / target.b_pointCount);
                target.b_movePoints.Add(pos);
            }
            return true;
        }
        private void CheckDirt()
        {
            if (target.b_firstPoint.x - target.b_thirdPoint.x < 0)
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3, 0, 0);
                target._animation.skeleton.flipX = false;
            }
            else
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3, 0, 0);
                target._animation.skeleton.flipX = true;
            }
        }

        /// <summary>
        /// Spawns one Bullet at ShootPoint for each attack event the Spine animation raises; other
        /// events are ignored.
        /// </summary>
        public void Att(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (e.Data.Name == target.AttackEventName)
            {
                GameObject bullet = Instantiate(target.Bullet);
                bullet.transform.position = target.ShootPoint.position;
            }
        }
        // 当动画执行完后切换到移动状态           
        public void CheckTransitionToWalk()
        {
            // Runs when an attack cycle completes. It returns to MoveState if the target is gone,
            // dead, or more than MaxAttackRange away.
            if (target._hitTarget == null || target._hitTarget.IsDeath)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
            else if (Vector3.Distance(target.transform.position, target._hitTarget._headPoint.transform.position) > target.MaxAttackRange)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }

        public void CheckTransition()
        {
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
        }

        public override void DoBeforeLeaving()
        {
            target._animation.state.Event -= Att;
        }
        public override void DoDestroy()
        {
            target._animation.state.Event -= Att;
        }
    }
    #endregion

    #region
    /// <summary>
    /// Final state: plays the death animation matching the finishing hit, moves the body by a
    /// per-frame velocity and schedules its destruction.
    /// </summary>
    internal class DeathState : FSMState
    {
        private FloaterZombie target;
        private bool isBurning;
        private Vector3 speed;
        private Vector3 ac;
        private Vector3 balloonSpeed;
        private Vector3 balloonAc;
        private bool startMove;
        public DeathState(FloaterZombie target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }
        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1;
            isBurning = false;
            //定时销毁这个物体，不然会一直掉下去
            float destroyTime = 10;
            startMove = false;
            speed = Vector3.zero;
            ac = Vector3.zero;
            // 如果是被这几种打死就会飞出去，否则就会贴地弹一下
            switch (target._finalBehitPart)
            {
                // Head and ordinary deaths keep last frame's displacement as velocity and start
                // moving at once, with b_fF as upward acceleration per second.
                case EnemyHitType.HEADSHOOT:
                    target._animation.AnimationState.SetAnimation(0, target.HeadDeathName, false);
                    startMove = true;
                    speed = target.transform.position - target.b_prevPos;
                    ac = new Vector2(0, target.b_fF);
                    break;
                case EnemyHitType.Rope:
                    target._animation.AnimationState.SetAnimation(0, target.DownStartName, false);
                    // The body falls with gravity-scaled acceleration but only starts moving once
                    // ChangeAnim runs. The balloon is reparented to the zombie's parent so it
                    // moves on its own, starting with the body's last displacement.
                    destroyTime = 5;
                    ac = new Vector2(0, -DataManager.G * target.b_fF * 0.5f);
                    target.Ballon.SetActive(true);
                    target.Ballon.transform.SetParent(target.transform.parent);

                    balloonSpeed = target.transform.position - target.b_prevPos;
                    balloonAc = new Vector2(0, target.b_fF);
                    // Enabled so a ground collision can end the fall.
                    target.collider.enabled = true;
                    break;
                case EnemyHitType.Balloon:
                    target._animation.AnimationState.SetAnimation(0, target.DownStartName, false);
                    destroyTime = 5;
                    ac = new Vector2(0, -DataManager.G * target.b_fF * 0.5f);
                    // 气球碰撞品
                    MyAudioManager.Instance.Play(AudioName.BalloonPop, target.transform.position, false, false);
                    target.collider.enabled = true;
                    break;
                default:
                    startMove = true;
                    target._animation.AnimationState.SetAnimation(0, target.NormalDeathName, false);
                    speed = target.transform.position - target.b_prevPos;
                    ac = new Vector2(0, target.b_fF);
                    break;
            }
            // Destroyed after 10 seconds by default, or after 5 for rope and balloon falls.
            Destroy(target.gameObject, destroyTime);
            //杀死僵尸
            EnemyManager.Instance.EnemyDeath(target, false);
        }

        public override void DoUpdate()
        {

            if (startMove)
            {
                Move();
                // Velocity is added to the position as-is each frame, while acceleration is scaled
                // by deltaTime.
                speed += (ac * Time.deltaTime);
            }

            // Balloon motion is integrated every frame whatever the death type.
            balloonSpeed += (balloonAc * Time.deltaTime);
            target.Ballon.transform.position += balloonSpeed;
        }
        /// <summary>
        /// Runs when the first death animation completes. Head deaths loop the headless leave
        /// animation, rope and balloon deaths loop the fall and start moving, and others play the
        /// leave animation once.
        /// </summary>
        public void ChangeAnim()
        {
            // 如果是被这几种打死就会飞出去，否则就会贴地弹一下
            switch (target._finalBehitPart)
            {
                case EnemyHitType.HEADSHOOT:
                    target._animation.AnimationState.SetAnimation(0, target.LeaveWithoutHead, true);
                    break;
                case EnemyHitType.Rope:
                    target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    startMove = true;
                    break;
                case EnemyHitType.Balloon:
                    target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    startMove = true;
                    break;
                default:
                    target._animation.AnimationState.SetAnimation(0, target.LeaveWithHead, false);
                    break;
            }
        }

        public void TriggerGround()
        {
            // Landing stops all body motion and spawns blood particles parented to the zombie.
            target._animation.AnimationState.SetAnimation(0, target.DownEndName, false);
            speed = Vector3.zero;
            ac = Vector3.zero;
            ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position, target.transform, 4f, false, -0.0001f, false);

        }
        private void Move()
        {
            target.transform.position += speed;
        }
    }
    #endregion

    #region
    /// <summary>
    /// Plays the idle (walk) animation once and does nothing per frame.
    /// </summary>
    internal class IdleState : FSMState
    {
        private FloaterZombie target;

        public IdleState(FloaterZombie target)
        {
            stateID = StateID.Z_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            target._animation.AnimationState.SetAnimation(0, target.IdleName, false);
        }

        public override void DoUpdate()
        {
        }
    }
    #endregion
}
