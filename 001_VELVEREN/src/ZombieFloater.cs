/*
 * Drives a balloon-borne zombie enemy that flies along sampled curved paths toward the nearest
 * survivor point and throws bottles at it. Init configures the enemy, picks an entry point around
 * the camera view and builds a state machine of move, attack, hit, idle and death states. The
 * nested states share and rewrite the owner's path fields (b_firstPoint, b_secondPoint,
 * b_thirdPoint, b_movePoints, b_index, b_pointCount), advancing one path point per Update. Damage
 * callbacks only lower HP and record the killing part. The death state reads that part to choose
 * between falling under gravity after a balloon pop and drifting with its last velocity.
 */
using AW.Protobuf;
using System.Collections.Generic;
using UnityEngine;

public class ZombieFloater : EnemyBase
{
    /// <summary>
    /// Animator parameter names. The head and normal death names hold the same text, so both death
    /// kinds set the same bool.
    /// </summary>
    private string HeadDeathName = "die1";
    private string NormalDeathName = "die1";
    private string FallName = "fall";
    private string LandName = "land";
    private string KickBackName = "kickBack";
    private string HitName = "p hit";

    public GameObject SelfBody;

    public Animator animator;

    /// <summary>
    /// Added at runtime to the animator's GameObject in Init and pointed back at this enemy.
    /// </summary>
    private ZombieFloaterListener listener;

    public GameObject _Ragdoll;

    /// <summary>
    /// Prefab cloned for each throw, spawned at ThrowPos's position and rotation.
    /// </summary>
    public GameObject ThrowObj;
    public Transform ThrowPos;



    /// <summary>
    /// Order matters here: base.Init runs first, the hit rates and ranges below overwrite what it
    /// set, startPos must be set before RandomStartPos reads it, and InitFSM comes last so the
    /// states find their path list and controller ready.
    /// </summary>
    public override void Init(ItemData data, EnemyData enemyData, bool needMove,int typeSet=0,int baseOrderCount=0)
    {
        base.Init(data, enemyData, needMove,typeSet,baseOrderCount);
        listener = animator.gameObject.AddComponent<ZombieFloaterListener>();
        listener.SetOwner(this);
        // Spreads sort orders per enemy. For example, baseOrderCount 2 becomes 12 times the order
        // constant, and the ragdoll below gets the same base.
        _baseOrderCount = (baseOrderCount + 10) * DataManager.ENEMY_ORDER_IN_LAYER_INVOKE_COUNT;

        //设置布娃娃数据
        _Ragdoll.GetComponent<Ragdoll>().SetLayer(_baseOrderCount,gameObject,SortingLayers.Foreground);

        startScaleX = this.transform.localScale.x;
        startPos = RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, routeIndex);
        this.transform.position = startPos.position;
        _headCollider = HeadCollider.transform;

        b_movePoints = new List<Vector3>();
        _controller = GetComponent<EnemyController>();
        _controller.SetPostion(startPos.position);

        MyAudioManager.Instance.PlayStatic(AudioName.ZombieFloater, startPos.position, false);

        // Overwrites b_thirdPoint, which the move state's first entry uses as the teleport spot,
        // so the spawn position set above is replaced then.
        RandomStartPos();

        //设置后重新赋值
        _bodyHitRate = 1;
        _ArmHitRate = 1;
        _LegHitRate = 1;
        // Head hits weigh four times body, arm and leg hits. Attack starts within 15 units, but
        // the enemy stays attacking until the target is beyond 20, which keeps it from flipping
        // between states near one threshold.
        _HeadHitRate = 4;
        _attRange = 15;
        MaxAttackRange = 20;

        // With MaxAttackRange 20 this gives about 25.17 units wide and 9.79 units high for the
        // attack legs.
        patrolWidth = MaxAttackRange / 1.43f * 1.8f;
        patrolHeight = MaxAttackRange / 1.43f * 0.7f;
        patrolSpeed = _speed * 1.2f;

        inWidth = Screen.width;

        // Used by the death state as the upward acceleration, times three.
        b_fF = 0.02f;

        // Registers every hit zone, including the balloon and rope colliders whose hits
        // SpecialCheck treats as instant kills.
        SetCollider(HeadCollider);
        SetCollider(FrontArmCollider);
        SetCollider(BackArmCollider);
        SetCollider(FrontLegCollider);
        SetCollider(BackLegCollider);
        SetCollider(BodyCollider);
        SetCollider(Balloon.GetComponent<Collider2D>());
        SetCollider(Rope.GetComponent<Collider2D>());
        InitFSM();
        SetHPBarlayer();
    }

    private float patrolWidth;
    private float patrolHeight;
    private float patrolSpeed;
    private float inWidth;

    /// <summary>
    /// Chooses an entry point just outside or above the camera view from a random side code. fx is
    /// a random share of the view width and fy a share of dy. For example, a view from x -8 to 8
    /// with a factor of 0.5 gives fx 8, and code 3 puts the point 4 units right of the camera at
    /// height y1 + 0.3. Codes 1 and 4 place it half a unit beyond corners[0].x or corners[1].x. Any
    /// code outside 1 to 4 only logs and leaves b_thirdPoint unchanged.
    /// </summary>
    private void RandomStartPos()
    {
        int dir = GetRandom(3, 5);
        float fx = GetRandom(0.3f, 1);
        float fy = GetRandom(0f, 0.5f);

        Vector3[] corners = CameraView.GetCorners();
        Vector3 cameraPos = Camera.main.transform.position;

        float x1 = corners[0].x;
        float x2 = corners[1].x;
        float y1 = corners[0].y;
        float y2 = corners[2].y;

        float dx = x2 - x1;
        float dy = y1 - y2;

        fx = dx * fx;
        fy = dy * fy;

        if (dir == 1)
        {
            b_thirdPoint = new Vector3(x1 - 0.5f, cameraPos.y + fy, startPos.position.z);
        }
        else if (dir == 2)
        {
            b_thirdPoint = new Vector3(cameraPos.x - fx / 2, y1 + 0.3f, startPos.position.z);
        }
        else if (dir == 3)
        {
            b_thirdPoint = new Vector3(cameraPos.x + fx / 2, y1 + 0.3f, startPos.position.z);
        }
        else if (dir == 4)
        {
            b_thirdPoint = new Vector3(x2 + 0.5f, cameraPos.y + fy, startPos.position.z);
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
    }
    FSNSystem fsm;

    private MoveState moveState;
    private AttState attState;
    private DeathState deathState;
    private IdleState idleState;
    private HitState hitState;

    #region Move
    /// <summary>
    /// First, second and third points are the start, control and end of a quadratic curve.
    /// b_movePoints holds its samples, which are consumed one per frame through b_index.
    /// </summary>
    private Vector3 b_firstPoint;
    private Vector3 b_secondPoint;
    private Vector3 b_thirdPoint;
    private List<Vector3> b_movePoints;
    private int b_pointCount = 0;
    private int b_index = 0;
    private Vector3 b_prevPos;
    //减速
    private float b_fF;

    public GameObject Balloon;
    public GameObject Rope;
    #endregion

    /// <summary>
    /// readyToWork latches true once BossWarningCheck passes and is never cleared here. While
    /// paused, or before it latches, no state, HP or hit processing runs.
    /// </summary>
    private void Update()
    {
        if (BossWarningCheck())
        {
            readyToWork = true;
        }

        if (!readyToWork)
        {
            return;
        }

        if (GameUIManager.Instance.isPause)
        {
            return;
        }

        // The state runs first, so a hit flagged during this frame is turned into an animation and
        // transition by HitCheck afterwards.
        fsm.CurrentState.DoUpdate();

        HpCheckChanged();
        if (HPSlider != null)
        {
            ChangeHpBar();
        }
        HPBarHide();
        AccBandsUpdate();

        HitCheck();
    }

    private void FixedUpdate()
    {
    }

    public Collider2D HeadCollider;
    public Collider2D FrontArmCollider;
    public Collider2D BackArmCollider;
    public Collider2D FrontLegCollider;
    public Collider2D BackLegCollider;
    public Collider2D BodyCollider;

    private void HeadShoot()
    {
        RemovePart(RemovableBodyPart.Head, false);
    }

    private void SetFootFollew()
    {
    }

    /// <summary>
    /// Handles at most one pending hit per frame and clears the flag. Physics-bullet hits set the
    /// kick-back bool and enter the hit state unless already there or dead. Other hits only play
    /// the hit animation without changing state.
    /// </summary>
    private void HitCheck()
    {
        if (_needBeHit)
        {
            if (_hitType == DamageType.physicsBullet)
            {
                // 踢袋鼠
                animator.SetBool(KickBackName, true);
                if (fsm.CurrentState.ID != StateID.Z_BeHit && !_isDeath)
                {
                    fsm.PerformTransition(Transition.Z_BeHit);
                }
            }
            else
            {
                // regular
                animator.SetBool(HitName, true);

            }
            _needBeHit = false;
        }
    }

    private void Turn()
    {
        _controller.Turn();
    }

    /// <summary>
    /// Has an effect only while in the attack state, so calls arriving in other states are ignored.
    /// </summary>
    public void Attack()
    {
        if (fsm.CurrentState.ID == StateID.Z_Attack)
        {
            attState.Att();
            MyAudioManager.Instance.PlayStatic(AudioName.ZombieFloater, startPos.position, false);

        }
    }

    /// <summary>
    /// HitEnd and KickHitEnd clear the bools set in HitCheck. The hit state waits on the kick-back
    /// bool before leaving.
    /// </summary>
    public void HitEnd()
    {
        animator.SetBool(HitName, false);
    }

    public void KickHitEnd()
    {
        animator.SetBool(KickBackName, false);
    }

    public void DieEnd()
    {
    }

    /// <summary>
    /// Rope and balloon hits kill outright whatever the damage, mark the kill as a balloon kill for
    /// the death state and return true. Every other part returns false.
    /// </summary>
    protected override bool SpecialCheck(EnemyPart part, float damage)
    {
        switch (part)
        {
            case EnemyPart.ROPE:
                //抓住绳子直接死
                _hp = 0;
                _isDeath = true;
                _finalBehitPart = EnemyHitType.Balloon;
                needMove = true;
                return true;
            case EnemyPart.BALLOON:
                _hp = 0;
                _isDeath = true;
                _finalBehitPart = EnemyHitType.Balloon;
                needMove = true;
                return true;
        }
        return false;
    }

    private void OnDestroy()
    {
        fsm.CurrentState.DoDestroy();
    }

    /// <summary>
    /// Enters death through the transition registered from the move, attack and hit states.
    /// </summary>
    public override void OnDeath()
    {
        fsm.PerformTransition(Transition.Z_NeedDeath);
    }

    /// <summary>
    /// Passes the force to the controller negated.
    /// </summary>
    public override void GetHitByPhysics(float power)
    {
        _controller.Repel(-power);
    }

    public override void RemoveAllCollider()
    {
        RemoveChildCollider(animator.gameObject);
    }

    /// <summary>
    /// Subtracts the damage as given within this method, while the arm and leg handlers scale by
    /// their rates (both 1 from Init). Dropping to zero or below only marks death and the killing
    /// part. The state machine acts on it later.
    /// </summary>
    public override void HeadGetHit(float damage)
    {
        _hp -= damage;
        if (_hp <= 0)
        {
            _isDeath = true;
            GameUIManager.Instance.PlayParticle("HeadShoot", HeadShootPoint);
            _finalBehitPart = EnemyHitType.HEADSHOOT;
        }
    }

    public override void ArmGetHit(float damage, bool isLeft)
    {
        _hp -= damage * _ArmHitRate;
        if (_hp <= 0)
        {
            _isDeath = true;
            _finalBehitPart = EnemyHitType.ARMSHOOT;
        }
    }

    public override void LegGetHit(float damage, bool isLeft)
    {
        _hp -= damage * _LegHitRate;
        if (_hp <= 0)
        {
            _isDeath = true;
            _finalBehitPart = EnemyHitType.LEGSHOOT;
        }
    }

    /// <summary>
    /// Hides only the renderers, so the balloon and rope colliders stay in place.
    /// </summary>
    private void DisableBallonAndRope()
    {
        Rope.GetComponent<Renderer>().enabled = false;
        Balloon.GetComponent<Renderer>().enabled = false;
    }

    private void RemoveAll()
    {
        RemovePart(RemovableBodyPart.Head);
        RemovePart(RemovableBodyPart.FrontArm);
        RemovePart(RemovableBodyPart.FrontLeg);
        RemovePart(RemovableBodyPart.BackArm);
        RemovePart(RemovableBodyPart.BackLeg);
    }

    private void RemovePart(RemovableBodyPart part, bool needFall = true)
    {
    }

    /// <summary>
    /// Walks all descendants depth first and destroys the first Collider2D found on each child. The
    /// parent's own collider is left alone, and Unity defers the destruction to the end of the
    /// frame.
    /// </summary>
    private void RemoveChildCollider(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<Collider2D>() != null)
            {
                Destroy(child.GetComponent<Collider2D>());
            }
            RemoveChildCollider(child.gameObject);
        }
    }

    #region FSM
    /// <summary>
    /// Move is the start state. Idle has no outgoing transitions, and only the move and attack
    /// states can enter the hit state.
    /// </summary>
    protected void InitFSM()
    {
        fsm = new FSNSystem();

        moveState = new MoveState(this);
        attState = new AttState(this);
        deathState = new DeathState(this);
        idleState = new IdleState(this);
        hitState = new HitState(this);

        moveState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        attState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        attState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        moveState.AddTransition(Transition.Z_CantFindTarget, StateID.Z_Idle);

        hitState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        hitState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        hitState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);

        attState.AddTransition(Transition.Z_BeHit, StateID.Z_BeHit);
        moveState.AddTransition(Transition.Z_BeHit, StateID.Z_BeHit);

        fsm.AddState(moveState);
        fsm.AddState(hitState);
        fsm.AddState(attState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);

        fsm.Start(StateID.Z_Move);
    }
    #endregion

    Vector3 prevPoint;

    #region Move state
    /// <summary>
    /// Follows a curve to the nearest survivor point, replanning whenever the sampled points run
    /// out, and switches to attack once within _attRange.
    /// </summary>
    internal class MoveState : FSMState
    {
        private ZombieFloater target;    

        public MoveState(ZombieFloater target)
        {
            stateID = StateID.Z_Move;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // On the first entry only, the enemy jumps to the entry point chosen by RandomStartPos
            // before planning its first path.
            if (firstSet)
            {
                firstSet = false;
                target.isDown = false;
                target.transform.position = target.b_thirdPoint;
                target.b_prevPos = target.transform.position;
            }
            FindWay();
        }

        /// <summary>
        /// One sample per frame, so movement speed is tied to frame rate. With no target the method
        /// returns early and the HP check below is not reached.
        /// </summary>
        public override void DoUpdate()
        {
            if (target.b_index < target.b_pointCount)
            {
                Move();
            }
            else
            {
                FindWay();
            }

            if (target._hitTargetAgent == null)
            {
                return;
            }

            if (Vector3.Distance(target.transform.position, target._hitTargetAgent.WeightPoint.position) <= target._attRange)
            {
                CheckTransitionToAtt();
            }

            CheckTransitionToDeath();
        }

        /// <summary>
        /// The previous position is kept so the death state can take the last per-frame
        /// displacement as its drift velocity.
        /// </summary>
        private void Move()
        {
            target.b_prevPos = target.transform.position;
            target.transform.localPosition = target.b_movePoints[target.b_index];
            target.b_index++;
        }

        private void CheckTransitionToAtt()
        {
            if (target._hitTargetAgent != null)
            {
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

        /// <summary>
        /// Targets the nearest survivor point within 10000 units, then samples the curve from the
        /// current position to it. Returns false and leaves the old path in place when none is
        /// found.
        /// </summary>
        private bool FindWay()
        {
            target._hitTargetAgent = RoutePointManager.Instance.GetSurvivorPointByDistance(10000, target.transform.position) as EnemyAttackPoint;

            if (target._hitTargetAgent == null)
            {
                return false;
            }

            target.b_firstPoint = target.transform.position;
            target.b_thirdPoint = new Vector3(target._hitTargetAgent.WeightPoint.position.x, target._hitTargetAgent.WeightPoint.position.y, target.transform.position.z);

            CheckDirt();

            // Point count grows with distance and shrinks with _speed. For example, 8 units at
            // speed 2 gives round(8 × 25 / 2) = 100 frames. A zero distance gives no points, so
            // the next update plans again.
            target.b_pointCount = Mathf.RoundToInt(Vector3.Distance(target.b_thirdPoint, target.b_firstPoint) * 25 / target._speed);
            // Starts at 1 because sample 0 is the current position.
            target.b_index = 1;

            target.b_movePoints.Clear();
            // Samples the quadratic Bezier at t = i/N for i from 0 to N-1. This is
            // lerp(lerp(A,B,t), lerp(B,C,t), t), so the last sample falls just short of the end
            // point.
            for (int i = 0; i < target.b_pointCount; i++)
            {
                Vector3 p1 = Vector3.Lerp(target.b_firstPoint, target.b_secondPoint, i / (float)target.b_pointCount);
                Vector3 p2 = Vector3.Lerp(target.b_secondPoint, target.b_thirdPoint, i / (float)target.b_pointCount);

                Vector3 p3 = Vector3.Lerp(p1, p2, i / (float)target.b_pointCount);
                target.b_movePoints.Add(p3);
            }
            return true;
        }

        /// <summary>
        /// Both branches put the control point on the end point's height, a third of the horizontal
        /// gap back toward the start. For example, a start x of 9 and an end x of 0 give a control
        /// x of 3, so the path levels off as it arrives.
        /// </summary>
        private void CheckDirt()
        {
            if (target.b_firstPoint.x - target.b_thirdPoint.x < 0)
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3f, 0, 0);
            }
            else
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3f, 0, 0);
            }
        }
    }
    #endregion

    #region att state
    /// <summary>
    /// Flies alternating legs beside the target, one raised by patrolHeight and one level with it,
    /// and throws when Attack is called.
    /// </summary>
    internal class AttState : FSMState
    {
        private ZombieFloater target;
        /// <summary>
        /// Cleared on entry, so the first leg after entering goes to the raised point.
        /// </summary>
        bool isHigh;

        public AttState(ZombieFloater target)
        {
            stateID = StateID.Z_Attack;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            isHigh = false;
            FindWay();
        }

        public override void DoUpdate()
        {
            CheckTransition();

            // Replans once four fifths of the samples are used. With 50 points that happens at
            // index 40, so the end of each leg is cut short and the next leg starts from there.
            if (target.b_index < target.b_pointCount / 5f * 4f)
            {
                Patrol();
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

        /// <summary>
        /// Each leg ends to the right of the target by (0.15 + 0.85 × r) × patrolWidth, with r from
        /// GetRandom(0, 1f). For example, r 0.5 gives 0.575 × 25.17 ≈ 14.5 units. The height
        /// toggles between the target's height and that height plus patrolHeight.
        /// </summary>
        bool FindWay()
        {
            target._hitTargetAgent = RoutePointManager.Instance.GetSurvivorPointByDistance(10000, target.transform.position) as EnemyAttackPoint;

            if (target._hitTargetAgent == null)
            {
                return false;
            }

            // Starts from localPosition, and the samples are written back to localPosition in
            // Patrol.
            target.b_firstPoint = target.transform.localPosition;
            float rankRange = target.GetRandom(0, 1f) * 0.85f;

            float x = 0;
            if (isHigh)
            {
                x = target._hitTargetAgent.WeightPoint.position.x + (0.15f + rankRange) * target.patrolWidth;
                target.b_thirdPoint = new Vector3(x, target._hitTargetAgent.WeightPoint.position.y, target.transform.position.z);
                isHigh = false;
            }
            else
            {
                x = target._hitTargetAgent.WeightPoint.position.x + (0.15f + rankRange) * target.patrolWidth;
                target.b_thirdPoint = new Vector3(x, target._hitTargetAgent.WeightPoint.position.y + target.patrolHeight, target.transform.position.z);
                isHigh = true;
            }

            CheckDirt();

            // Uses a factor of 30 instead of the move state's 25, so attack legs take more frames
            // per unit. The index starts at 0 here.
            target.b_pointCount = Mathf.RoundToInt(Vector3.Distance(target.b_thirdPoint, target.b_firstPoint) * 30 / target._speed);
            target.b_index = 0;

            target.b_movePoints.Clear();
            for (int i = 0; i < target.b_pointCount; i++)
            {
                Vector3 p1 = Vector3.Lerp(target.b_firstPoint, target.b_secondPoint, i / (float)target.b_pointCount);
                Vector3 p2 = Vector3.Lerp(target.b_secondPoint, target.b_thirdPoint, i / (float)target.b_pointCount);

                Vector3 p3 = Vector3.Lerp(p1, p2, i / (float)target.b_pointCount);
                target.b_movePoints.Add(p3);
            }
            return true;
        }
        /// <summary>
        /// Same as the move state's control point but at a sixth of the horizontal gap, which makes
        /// each leg's curve tighter near its end.
        /// </summary>
        private void CheckDirt()
        {
            if (target.b_firstPoint.x - target.b_thirdPoint.x < 0)
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3f * 0.5f, 0, 0);
            }
            else
            {
                target.b_secondPoint = target.b_thirdPoint + new Vector3((target.b_firstPoint.x - target.b_thirdPoint.x) / 3f * 0.5f, 0, 0);
            }
        }

        /// <summary>
        /// Throws toward a point past the target along the line from the hand. The overshoot is a
        /// random 5 to 80 percent of that offset, so a throw from (0,10) at a target at (10,0) with
        /// 0.5 aims at (15,-5). Afterwards it checks whether to go back to moving.
        /// </summary>
        public void Att()
        {
            if (target._hitTargetAgent == null)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
                return;
            }

            GameObject bottle = Object.Instantiate(target.ThrowObj);
            bottle.transform.position = target.ThrowPos.position;
            bottle.transform.rotation = target.ThrowPos.rotation;
            bottle.GetComponent<ThrowenBottle>().Init(bottle.transform.position,
                target._hitTargetAgent.transform.position + (target._hitTargetAgent.transform.position - bottle.transform.position) * Random.Range(0.05f, 0.8f)
                , target._damage);

            CheckTransitionToWalk();
        }

        /// <summary>
        /// Returns to moving when the target is gone, its owner is dead, or it is more than
        /// MaxAttackRange away.
        /// </summary>
        public void CheckTransitionToWalk()
        {
            if (target._hitTargetAgent == null)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
                return;
            }
            if(target._hitTargetAgent.OwnerIsDeath())
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
                return;
            }
            if (Vector3.Distance(target.transform.position, target._hitTargetAgent.WeightPoint.position) > target.MaxAttackRange)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
                return;
            }
        }

        /// <summary>
        /// Runs every frame before patrolling: with no target the enemy moves, and with HP at or
        /// below zero it dies.
        /// </summary>
        public void CheckTransition()
        {
            if (target._hitTargetAgent == null)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
                return;
            }

            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
        }

        public override void DoBeforeLeaving()
        {
        }

        public override void DoDestroy()
        {
        }
    }
    #endregion

    #region Death state
    /// <summary>
    /// Chosen once on entry from the recorded killing part. The body then either drifts with a
    /// clamped velocity or falls under physics after a balloon pop until it lands.
    /// </summary>
    internal class DeathState : FSMState
    {
        private ZombieFloater target;

        public DeathState(ZombieFloater target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }

        bool isBurning = false;

        /// <summary>
        /// Per-frame displacement and its acceleration per second, added in DoUpdate.
        /// </summary>
        Vector3 speed;
        Vector3 ac;

        Vector3 speed2;
        Vector3 ac2;
        bool startMove;

        /// <summary>
        /// Schedules destruction and reports the death to the manager once, on entry, whichever
        /// branch runs.
        /// </summary>
        public override void DoBeforeEntering()
        {
            isBurning = false;

            // Seconds until the GameObject is destroyed. It is 10 by default and 5 after a balloon
            // kill.
            float destory = 10;

            startMove = false;

            speed = Vector3.zero;
            ac = Vector3.zero;

            target.animator.SetBool(target.HitName, false);

            switch (target._finalBehitPart)
            {
                case EnemyHitType.HEADSHOOT:
                    target.animator.SetBool(target.HeadDeathName, true);
                    startMove = true;
                    // Keeps drifting with the last frame's displacement and a small upward
                    // acceleration of b_fF × 3 = 0.06 per second.
                    speed = target.transform.position - target.b_prevPos;
                    ac = new Vector2(0, target.b_fF * 3);

                    target.HeadShoot();
                    target.SelfBody.SetActive(false);
                    ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position + new Vector3(0, 0.5f, 0), target.transform,4, false, -0.0001f);
                    ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position + new Vector3(0, 1f, 0), target.transform,4, false, -0.0001f);
                    break;
                // Velocity stays zero here, so the fall comes from the Rigidbody2D's gravity.
                // Enabling the root collider is what lets DoUpdate check for landing.
                case EnemyHitType.Balloon:
                    target.DisableBallonAndRope();

                    target.animator.SetBool(target.FallName, true);

                    destory = 5;

                    target.GetComponent<Rigidbody2D>().gravityScale = 1.5f;
                    MyAudioManager.Instance.Play(AudioName.BalloonPop, target.transform.position);

                    target.GetComponent<Collider2D>().enabled = true;
                    startMove = true;

                    break;
                default:
                    startMove = true;
                    target.animator.SetBool(target.NormalDeathName, true);
                    speed = target.transform.position - target.b_prevPos;
                    ac = new Vector2(0, target.b_fF * 3);
                    target.SelfBody.SetActive(false);
                    ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position + new Vector3(0, 1, 0), target.transform, 4, false, -0.0001f);
                    ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position + new Vector3(0, 0.5f, 0), target.transform, 4, false, -0.0001f);

                    ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position + new Vector3(0, 0f, 0), target.transform, 4, false, -0.0001f);
                    break;
            }

            // Clamps each drift component to ±0.1 units per frame, so a long last step cannot
            // launch the body.
            if (speed.x > 0.1f)
            {
                speed.x = 0.1f;
            }
            if (speed.x < -0.1f)
            {
                speed.x = -0.1f;
            }

            if (speed.y > 0.1f)
            {
                speed.y = 0.1f;
            }
            if (speed.y < -0.1f)
            {
                speed.y = -0.1f;
            }

            Object.Destroy(target.gameObject, destory);
            EnemyManager.Instance.EnemyDeath(target, false);
        }

        /// <summary>
        /// The landing check runs only while the root Collider2D is enabled. On ground it clears
        /// the fall bool, plays the landing effects and calls RelieveSelf.
        /// </summary>
        public override void DoUpdate()
        {
            if (startMove)
            {
                Move();

                speed = speed + ac * Time.deltaTime;
            }
            
            speed2 = speed2 + ac2 * Time.deltaTime;
            target.Balloon.transform.position += speed2;

            if (target.GetComponent<Collider2D>().enabled)
            {
                if (target._controller.OnGround(true))
                {
                    target.animator.SetBool(target.FallName, false);
                    TriggerGround();
                    target.RelieveSelf();
                }
            }

        }

        public void ChangeAnim()
        {

        }

        /// <summary>
        /// Stops the drift, triggers the land animation with a sound and blood particle, and
        /// removes the head.
        /// </summary>
        public void TriggerGround()
        {
            target.animator.SetTrigger(target.LandName);

            speed = Vector3.zero;
            ac = Vector3.zero;
            MyAudioManager.Instance.Play(AudioName.ZoombieFloaterLand, target.transform.position);


            ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, target.transform.position, target.transform, 4, false, -0.0001f);

            target.HeadShoot();
        }

        void Move()
        {
            target.transform.position += speed;
        }
    }
    #endregion

    #region Idle state
    /// <summary>
    /// Entered when the move state reports it cannot find a target. It has no behaviour and no way
    /// out.
    /// </summary>
    internal class IdleState : FSMState
    {
        private ZombieFloater target;

        public IdleState(ZombieFloater target)
        {
            stateID = StateID.Z_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
        }

        public override void DoUpdate()
        {
        }
    }
    #endregion

    #region Hit state
    /// <summary>
    /// Waits for the kick-back animation to finish, then returns to attack if a target is known and
    /// otherwise to moving.
    /// </summary>
    internal class HitState : FSMState
    {
        private ZombieFloater target;

        public HitState(ZombieFloater target)
        {
            stateID = StateID.Z_BeHit;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
        }

        public override void DoUpdate()
        {
            // KickHitEnd clears this bool. Until then the state holds.
            if (!target.animator.GetBool(target.KickBackName))
            {
                CheckTransition();
            }

            // Fallback exit: if layer 0 is already playing a clip whose name contains "Idle", the
            // kick-back flag is cleared and the state leaves anyway.
            if (target.animator.GetCurrentAnimatorClipInfo(0).Length >= 1)
            {
                if (target.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("Idle"))
                {
                    //踢袋鼠容错机制
                    target.animator.SetBool(target.KickBackName, false);
                    CheckTransition();
                }
            }
        }

        public void CheckTransition()
        {
            if (target._hitTargetAgent != null)
            {
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
            else
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }

        /// <summary>
        /// Resets the controller's previous-position tracking on every exit from the hit state.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            target._controller.ResetPrevGo();
        }
    }
    #endregion
}
