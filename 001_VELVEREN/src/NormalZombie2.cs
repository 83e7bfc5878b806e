/*
 * Drives a zombie variant that wears a random one of three skins through the same move, attack,
 * idle and death state machine. Its route state (prevPos, nextPos, finalPos, currDist, isDown,
 * acceleration) is kept on the zombie rather than inside MoveState, so DeathState can reuse it.
 * MoveState walks route segments toward the nearest survivor, scales walk playback by ground speed
 * and accelerates along drop segments. Zombies with needMove false never walk and switch between
 * Idle and Attack. AttState deals damage on Spine attack events. DeathState either plays a
 * one-shot clip or, when the zombie burns, swaps to a burned skin and runs it back and forth along
 * its last segment until the burn time ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class NormalZombie2 : EnemyBase
{
    /// <summary>
    /// Built in InitFSM; Update ticks its current state only after readyToWork is set.
    /// </summary>
    private FSNSystem fsm;
    /// <summary>
    /// Survivor being chased or attacked; refreshed by MoveState and IdleState catch checks,
    /// damaged by AttState.
    /// </summary>
    private SurvivorBase _hitTarget;

    private MoveState moveState;
    private AttState attState;
    private DeathState deathState;
    private IdleState idleState;

    /// <summary>
    /// Spine clip names for this skeleton; DeathState picks among the death clips by the last hit
    /// part.
    /// </summary>
    private string KnifeDieName = "Death_Head";
    private string GunDieName = "Death_Normal";
    private string BombDieBackName = "Death_BoomBack";
    private string BombDieFrontName = "Death_BoomFront";
    private string IdleName = "Idle";
    private string DownName = "Down";
    private string MoveName = "Walk";
    private string AttName = "Attack";
    private string Burning = "Burning";

    /// <summary>
    /// Spine event in the attack clip at which AttState.Att applies damage.
    /// </summary>
    private string AttackEventName = "Event_Att";

    /// <summary>
    /// Skin pairs: the index drawn in Init selects the normal skin, and DeathState swaps to the
    /// matching burned skin when the zombie burns.
    /// </summary>
    private string NormalZombieSkinName = "NormalZombie";
    private string NormalZombieBurnedSkinName = "NormalZombieBurned";
    private string ZombieCopSkinName = "ZombieCop";
    private string ZombieCopBurnedSkinName = "ZombieCopBurned";
    private string ZombiePaulieSkinName = "ZombiePaulie";
    private string ZombiePaulieBurnedSkinName = "ZombiePaulieBurned";

    public override void Init(AW.Protobuf.ItemData data, AW.Protobuf.EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        // The passed typeSet is ignored. Random.Range with int bounds returns 0, 1 or 2, and that
        // value goes to base.Init and picks the skin below; baseOrderCount is always passed as 0.
        typeSet = Random.Range(0, 3);

        base.Init(data, enemyData, needMove, typeSet, 0);

        if (typeSet == 0)
        {
            SetSkinByName(NormalZombieSkinName);
        }
        else if (typeSet == 1)
        {
            SetSkinByName(ZombieCopSkinName);
        }
        else if (typeSet == 2)
        {
            SetSkinByName(ZombiePaulieSkinName);
        }

        // Start point on the enemy's route at the item's startIndex; MoveState teleports here on
        // first entry.
        startPos = RouteManager.Instance.GetPointByIndex(routeIndex, data.startIndex);

        // Per-part hit rates: head 4, body 1, arms and legs 0.8.
        _bodyHitRate = 1f;
        _ArmHitRate = 0.8f;
        _LegHitRate = 0.8f;
        _HeadHitRate = 4f;

        // Both set to 3. _attRange is the catch distance that starts an attack, and MaxAttackRange
        // is the limit checked when damage lands and when a swing ends.
        _attRange = 3f;
        MaxAttackRange = 3f;
    }

    void Awake()
    {
    }

    void Start()
    {
        // The state machine and animation handlers are built here rather than in Init.
        InitFSM();
    }

    void Update()
    {
        if (readyToWork)
        {
            fsm.CurrentState.DoUpdate();
        }
    }

    void FixedUpdate()
    {
    }

    private void OnDestroy()
    {
        // Handlers are removed, then the current state's DoDestroy lets AttState unhook its Event
        // handler if the object is destroyed mid-attack.
        _animation.AnimationState.Complete -= OnAnimationCompleted;
        _animation.AnimationState.Start -= OnAnimationStarted;
        fsm.CurrentState.DoDestroy();
    }

    private void OnAnimationCompleted(TrackEntry state)
    {
        // The attack clip loops, so Complete fires at the end of every swing; only then, while
        // still attacking, is leaving for Move considered.
        if (state.animation.Name == AttName && fsm.CurrentState.ID == StateID.Z_Attack)
        {
            attState.CheckTransitionToWalk();
        }
    }

    private void OnAnimationStarted(TrackEntry state)
    {

    }

    //States相关
    protected void InitFSM()
    {
        fsm = new FSNSystem();

        moveState = new MoveState(this, _speed);
        attState = new AttState(this);
        deathState = new DeathState(this);
        idleState = new IdleState(this);

        //转换
        moveState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        // Move can go to Attack, Death or Idle, and Attack to Move or Death. Death has no outgoing
        // transition.
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        attState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        attState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        moveState.AddTransition(Transition.Z_CantFindTarget, StateID.Z_Idle);

        // Unlike NormalZombie, Idle here can also go straight to Attack, which lets stationary
        // zombies attack from Idle.
        idleState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        idleState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        idleState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        fsm.AddState(moveState);
        fsm.AddState(attState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);
        // Starts in Move, whose first entry places the zombie at startPos and plans the first
        // segment.
        fsm.Start(StateID.Z_Move);

        _animation.AnimationState.Complete += OnAnimationCompleted;
        _animation.AnimationState.Start += OnAnimationStarted;
    }

    //行走状态，移动的时候播放动画
    internal class MoveState : FSMState
    {
        private NormalZombie2 target;
        private float speed;

        public MoveState(NormalZombie2 target, float speed)
        {
            stateID = StateID.Z_Move;
            this.target = target;
            this.speed = speed;
        }

        public override void DoBeforeEntering()
        {
            // First entry only: clears any drop state, teleports to startPos and sets prevPos and
            // nextPos both to it, so the first FindWay starts there.
            if (firstSet)
            {
                firstSet = false;

                target.isDown = false;
                target.acceleration = 0f;

                target.transform.position = target.startPos.position;
                target.prevPos = target.startPos;
                target.nextPos = target.startPos;

                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);

                FindWay();

                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieCry, -1), target.transform.position);
            }
            else
            {
                // Re-entry from Attack or Idle keeps the current segment and only refreshes
                // facing, animation and drop speed.
                CheckDirt();
            }
        }

        public override void DoUpdate()
        {
            // A zombie with needMove false never walks. Each frame it attacks a survivor caught
            // within _attRange or falls back to Idle, and returns before Move.
            if (!target.needMove)
            {
                target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
                if (target._hitTarget != null)
                {
                    OBTETIA.Util.OBTETIA_Debug.LogWarning("move to att");
                    fsm.PerformTransition(Transition.Z_NeedAttack);
                }
                else
                {
                    //让他们在攻击到最后一个目标后站着
                    fsm.PerformTransition(Transition.Z_CantFindTarget);
                }
                return;
            }
            // The segment is finished once the distance covered from prevPos reaches the segment
            // length; FindWay then plans the next one.
            if (Vector3.Distance(target.transform.position, target.prevPos.position) >= Vector3.Distance(target.nextPos.position, target.prevPos.position))
            {
                if (!FindWay())
                {
                    // FindWay has already switched to Idle because no survivor route exists, so
                    // this frame does nothing more.
                    return;
                }
            }

            Move();


            CheckTransition();
        }
        private void Move()
        {
            // On a drop segment, speed starts at V0 (set in CheckDirt) and grows by G per second,
            // so after t seconds it is V0 + G·t. Walking segments move at a constant currDist.
            if (target.isDown)
            {
                target.acceleration += DataManager.G * Time.deltaTime;
                target.transform.position = target.transform.position + (target.nextPos.position - target.prevPos.position).normalized * target.acceleration * Time.deltaTime;
            }
            else
            {
                target.transform.position = target.transform.position + (target.nextPos.position - target.prevPos.position).normalized * target.currDist * Time.deltaTime;
            }
        }

        private void CheckTransition()
        {
            // _hitTarget is replaced every frame by the CheckCatch result, possibly null; death
            // takes precedence over attacking.
            target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
            else if (target._hitTarget != null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to att");
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
        }

        //寻找幸存者
        private bool FindWay()
        {
            // The reached point becomes the segment start, and the nearest survivor is chosen
            // again at every route point.
            target.prevPos = target.nextPos;

            target._hitTarget = SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position);

            RoutePoint[] res = SurvivorMananger.Instance.FindRoute(target._hitTarget);
            // No route end on either side means no reachable survivor: go to Idle and return false
            // so DoUpdate stops.
            if (res[0] == null && res[1] == null)
            {
                fsm.PerformTransition(Transition.Z_CantFindTarget);
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to idel");
                return false;
            }

            // The zombie heads for the route end it is not standing on: res[1] if nextPos matches
            // res[0], otherwise res[0].
            if (target.nextPos.GetComponent<RoutePoint>().number == res[0].transform.GetComponent<RoutePoint>().number)
            {
                target.finalPos = res[1].transform;
            }
            else
            {
                target.finalPos = res[0].transform;
            }

            List<GameObject> way = RouteManager.Instance.FindWay(target.routeIndex, target.prevPos.gameObject, target.finalPos.gameObject);

            // With fewer than two path points, an error is logged and nextPos stays unchanged.
            if (way.Count <= 1)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("findway fault!");
            }
            else
            {
                // Snaps to the reached point to drop overshoot, then targets the next path point.
                target.transform.position = target.nextPos.position;
                target.nextPos = way[1].transform;
                float dist = way[0].GetComponent<RoutePoint>().GetDistByPoint(target.nextPos.GetComponent<RoutePoint>());

                // Route-scaled ground speed: speed 2, world length 4 and route distance 8 give
                // currDist 2 × 4 / 8 = 1 unit per second.
                target.currDist = speed * (Vector3.Distance(target.prevPos.position, target.nextPos.position) / dist);
            }

            CheckDirt();

            return true;
        }

        private void CheckDirt()
        {
            // (-90, 75] is back, (75, 90] bottomBack, (90, 105] bottomForward, and anything else
            // forward; for example, 95 gives bottomForward and starts a drop.
            float dirtAngle = OBTETIA.Util.Tools.Angle_360(target.prevPos.position, target.nextPos.position);
            if (dirtAngle > -90 && dirtAngle <= 75)
            {
                target.currDirt = eightDirt.back;
            }
            else if (dirtAngle > 75 && dirtAngle <= 90)
            {
                target.currDirt = eightDirt.bottomBack;
            }
            else if (dirtAngle > 90 && dirtAngle <= 105)
            {
                target.currDirt = eightDirt.bottomForward;
            }
            else
            {
                target.currDirt = eightDirt.forward;
            }

            // Zeroed for every segment and set to V0 only in the drop cases, so a drop never keeps
            // speed gained on an earlier one.
            target.acceleration = 0;

            switch (target.currDirt)
            {
                //移动以及站立攻击，朝前
                case eightDirt.forward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    target._animation.skeleton.flipX = false;
                    // Walk playback follows ground speed: currDist 1.5 plays the walk at 1.5×.
                    target._animation.timeScale = 1.0f * target.currDist;
                    target.isDown = false;
                    break;
                case eightDirt.upperForward:
                    break;
                case eightDirt.up:
                    break;
                case eightDirt.upperBack:
                    break;
                //移动以及站立攻击，朝后
                case eightDirt.back:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1.0f * target.currDist;
                    target.isDown = false;
                    break;
                //向下跳，向后
                case eightDirt.bottomBack:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1.0f;
                    // Drop cases start the fall at V0 and set isDown, which makes Move accelerate
                    // instead of using currDist.
                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;
                //向下跳，正向
                case eightDirt.down:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    target._animation.timeScale = 1.0f;
                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;
                //向下跳，正向
                case eightDirt.bottomForward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1.0f;
                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;
                default:
                    OBTETIA.Util.OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }
        }
    }

    //攻击状态
    internal class AttState : FSMState
    {
        private NormalZombie2 target;

        public AttState(NormalZombie2 target)
        {
            stateID = StateID.Z_Attack;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // Subscribed on each entry and removed in DoBeforeLeaving and DoDestroy, so a single
            // handler is attached per stay in Attack.
            target._animation.state.Event += Att;

            // Half speed, which also lengthens the gap between damage events and between swing-end
            // checks.
            target._animation.timeScale = 0.5f;
            target._animation.AnimationState.SetAnimation(0, target.AttName, true);
        }

        public override void DoUpdate()
        {
            CheckTransition();
        }

        public void Att(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (e.Data.Name == target.AttackEventName)
            {
                // No damage if the survivor has left MaxAttackRange by the event frame.
                if (Vector3.Distance(target.transform.position, target._hitTarget.transform.position) > target.MaxAttackRange)
                    return;
                target._hitTarget.GetHit(target._damage, DamageType.Scratch);
            }
        }

        public void CheckTransitionToWalk()
        {
            // At each swing end, returns to Move when the target is dead or out of range.
            if (target._hitTarget.IsDeath)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
            else
            {
                if (Vector3.Distance(target.transform.position, target._hitTarget.transform.position) > target.MaxAttackRange)
                {
                    fsm.PerformTransition(Transition.Z_NeedMove);
                }
            }
        }

        public void CheckTransition()
        {
            // Per frame, Attack checks only for death.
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

    //死亡状态
    internal class DeathState : FSMState
    {
        private NormalZombie2 target;
        /// <summary>
        /// True only while the burn run lasts; DoUpdate does nothing otherwise.
        /// </summary>
        private bool isBurning;

        /// <summary>
        /// Ends of the segment the zombie died on. It runs from secondPoint toward firstPoint, and
        /// the two are swapped to turn around.
        /// </summary>
        private Vector3 firstPoint;
        private Vector3 secondPoint;

        /// <summary>
        /// Time since the last turn, and the random limit after which it turns even mid-segment.
        /// </summary>
        private float changeDirctTimer;
        private float changeDirctTime;

        public DeathState(NormalZombie2 target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1f;
            isBurning = false;
            float destroyTime = 5f;

            // Unlike NormalZombie, clips play on track 0 without clearing tracks, and the bomb
            // clip depends only on the hit side, not the facing.
            switch (target._finalBehitPart)
            {
                case EnemyHitType.HEADSHOOT:
                    target._animation.AnimationState.SetAnimation(0, target.KnifeDieName, false);
                    break;
                // Burning death: swaps to the burned skin matching _skinType, keeps the walk clip
                // looping and runs along the last segment. _skinType values other than 0 to 2 keep
                // the current skin.
                case EnemyHitType.BURNING:
                    //更换皮肤
                    if (target._skinType == 0)
                    {
                        target.SetSkinByName(target.NormalZombieBurnedSkinName);
                    }
                    else if(target._skinType == 1)
                    {
                        target.SetSkinByName(target.ZombieCopBurnedSkinName);
                    }
                    else if (target._skinType == 2)
                    {
                        target.SetSkinByName(target.ZombiePaulieBurnedSkinName);
                    }

                    //播放动画并翻滚
                    target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    isBurning = true;

                    // val picks the first run direction: 0 heads for nextPos, 1 for prevPos.
                    int val = Random.Range(0, 2);
                    // Burn time is stretched by a factor of 1.0 to 1.2 and added to the 5-second
                    // destroy delay; for example, _burningTime 4 × 1.1 = 4.4 gives a destroy after
                    // 9.4 seconds.
                    target._burningTime *= Random.Range(1.0f, 1.2f);
                    destroyTime += target._burningTime;

                    firstPoint = val == 0 ? target.nextPos.position : target.prevPos.position;
                    secondPoint = val == 0 ? target.prevPos.position : target.nextPos.position;

                    changeDirctTimer = 0;
                    // The first turn comes after 2 to 3 seconds; later turns in Move use 1.8 to 3.
                    changeDirctTime = Random.Range(2f, 3f);

                    ParticlesManager.Instance.CreateParticleWithChangeOrder(ParticlesManager.Burning, target.WeightCenter.position, target.gameObject,
                        10f, target.WeightPart, true);

                    // Sets facing and run animation speed for the first direction.
                    CheckDirt();
                    break;
                case EnemyHitType.BOOMRIGHT:
                    target._animation.AnimationState.SetAnimation(0, target.BombDieFrontName, false);
                    break;
                case EnemyHitType.BOOMLEFT:
                    target._animation.AnimationState.SetAnimation(0, target.BombDieBackName, false);
                    break;
                default:
                    target._animation.AnimationState.SetAnimation(0, target.GunDieName, false);
                    break;
            }
            // The destroy is scheduled and EnemyManager is told of the death right away, even
            // while the burn run is still playing.
            GameObject.Destroy(target.gameObject, destroyTime);
            EnemyManager.Instance.EnemyDeath(target, false);
        }

        public override void DoUpdate()
        {
            if (isBurning)
            {
                // _burningTimer adds up from whatever value it holds. Once it reaches
                // _burningTime, the run ends, the gun death clip plays once, and Move still runs
                // on that last frame.
                target._burningTimer += Time.deltaTime;
                if (target._burningTimer >= target._burningTime)
                {
                    isBurning = false;
                    target._animation.AnimationState.SetAnimation(0, target.GunDieName, false);
                }
                Move();
            }
        }

        private void Move()
        {
            // While isDown is still true from a drop segment, the burning zombie stays where it
            // is.
            if (target.isDown)
            {
                return;
            }
            else
            {
                changeDirctTimer += Time.deltaTime;

                // Turns when the distance from secondPoint reaches the segment length, meaning
                // firstPoint has been reached or passed, or when the turn timer expires, whichever
                // comes first.
                if (Vector3.Distance(target.transform.position, secondPoint) >= Vector3.Distance(firstPoint, secondPoint)
                    || changeDirctTimer >= changeDirctTime)
                {
                    Vector3 p = firstPoint;
                    firstPoint = secondPoint;
                    secondPoint = p;
                    CheckDirt();
                    changeDirctTimer = 0;
                    changeDirctTime = Random.Range(1.8f, 3f);
                }
                // Runs toward firstPoint at 1.3 × currDist.
                target.transform.position = target.transform.position + (firstPoint - secondPoint).normalized * target.currDist * Time.deltaTime * 1.3f;
            }
        }

        private void CheckDirt()
        {
            // Angle measured from secondPoint to firstPoint, so the facing matches the run
            // direction.
            float dirtAngle = OBTETIA.Util.Tools.Angle_360(secondPoint, firstPoint);
            if (dirtAngle > -90 && dirtAngle <= 75)
            {
                target.currDirt = eightDirt.back;
            }
            else if (dirtAngle > 75 && dirtAngle <= 90)
            {
                target.currDirt = eightDirt.bottomBack;
            }
            else if (dirtAngle > 90 && dirtAngle <= 105)
            {
                target.currDirt = eightDirt.bottomForward;
            }
            else
            {
                target.currDirt = eightDirt.forward;
            }

            target.acceleration = 0;

            switch (target.currDirt)
            {
                //移动以及站立攻击，朝前
                case eightDirt.forward:
                    target._animation.skeleton.flipX = false;
                    // The run animation plays at 0.6 × currDist. The drop cases change nothing
                    // here, so facing and isDown stay as they were.
                    target._animation.timeScale = 1.0f * target.currDist * 0.6f;
                    target.isDown = false;
                    break;
                case eightDirt.upperForward:
                    break;
                case eightDirt.up:
                    break;
                case eightDirt.upperBack:
                    break;
                //移动以及站立攻击，朝后
                case eightDirt.back:
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1.0f * target.currDist * 0.6f;
                    target.isDown = false;
                    break;
                //向下跳，向后
                case eightDirt.bottomBack:
                    break;
                //向下跳，正向
                case eightDirt.down:
                    break;
                //向下跳，正向
                case eightDirt.bottomForward:
                    break;
                default:
                    OBTETIA.Util.OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }
        }
    }

    //站立状态，无目标
    internal class IdleState : FSMState
    {
        private NormalZombie2 target;

        public IdleState(NormalZombie2 target)
        {
            stateID = StateID.Z_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // Resets the playback rate left over from walking or attacking, and loops the idle
            // clip.
            target._animation.timeScale = 1.0f;
            target._animation.AnimationState.SetAnimation(0, target.IdleName, true);
            // Random.Range(0f, 2f) > 1 leaves flipX false and otherwise sets it true, so idle
            // zombies face either way at random.
            target._animation.skeleton.flipX = Random.Range(0f, 2f) > 1f ? false : true; 
        }

        public override void DoUpdate()
        {
            CheckTransition();
        }

        public void CheckTransition()
        {
            // Death first, then attack a survivor within _attRange, then resume walking only if
            // needMove; a stationary zombie stays idle until a survivor comes in range.
            target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
            else if (target._hitTarget != null)
            {
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to att");
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
            else if (target.needMove)
            {
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to move");
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }
    }
}
