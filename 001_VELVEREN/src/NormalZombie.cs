/*
 * Drives one zombie enemy through a finite state machine with move, attack, idle and death states.
 * The machine is built in Start and ticked from Update once readyToWork is set. The move state
 * walks the zombie segment by segment along RouteManager route points, heading for the route ends
 * that SurvivorMananger gives for the nearest survivor, and picks the walk or drop animation and
 * facing from each segment's angle. A survivor within _attRange switches it to a looping attack
 * animation: Spine events in that animation deal damage, and each completed loop decides whether
 * to walk again. Hit points at or below zero lead to a terminal death animation and a delayed
 * destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class NormalZombie : EnemyBase
{
    /// <summary>
    /// Built in InitFSM; Update forwards each frame to its current state, which alone decides
    /// transitions.
    /// </summary>
    private FSNSystem fsm;
    /// <summary>
    /// Survivor being chased or attacked. MoveState overwrites it at each route point and on every
    /// frame's catch check, and AttState damages it.
    /// </summary>
    private SurvivorBase _hitTarget;

    private MoveState moveState;
    private AttState attState;
    private DeathState deathState;
    private IdleState idleState;

    /// <summary>
    /// Spine clip names for this skeleton; DeathState picks one of the four death clips from the
    /// last hit part and the current facing.
    /// </summary>
    private string KnifeDieName = "Knife_Die";
    private string GunDieName = "Gun_Die";
    private string BombDieBackName = "BombDie_Back";
    private string BombDieFrontName = "BombDie_Front";
    private string IdleName = "Idle1";
    private string DownName = "Down";
    private string MoveName = "Move_Front_Laser";
    private string AttName = "StandShot_Front_Laser";

    /// <summary>
    /// Spine event inside the attack clip at which AttState.Att applies damage.
    /// </summary>
    private string AttackEventName = "Event_Shot1";

    public override void Init(AW.Protobuf.ItemData data, AW.Protobuf.EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);

        // Start point taken from the enemy's route at the item's startIndex; MoveState teleports
        // the zombie here on its first entry.
        startPos = RouteManager.Instance.GetPointByIndex(routeIndex, data.startIndex);

        // Per-part hit rates: head 4, body 1, arms and legs 0.8.
        _bodyHitRate = 1f;
        _ArmHitRate = 0.8f;
        _LegHitRate = 0.8f;
        _HeadHitRate = 4f;
    }

    void Awake()
    {
    }

    void Start()
    {
        // The state machine and the Spine Complete/Start handlers are set up here rather than in
        // Init.
        InitFSM();
    }

    void Update()
    {
        // Nothing ticks until readyToWork is true.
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
        // Handlers are removed, then the current state's DoDestroy runs, so AttState can also
        // unhook its Event handler if the object is destroyed mid-attack.
        _animation.AnimationState.Complete -= OnAnimationCompleted;
        _animation.AnimationState.Start -= OnAnimationStarted;
        fsm.CurrentState.DoDestroy();
    }

    private void OnAnimationCompleted(TrackEntry state)
    {
        // The attack clip loops, so Complete fires at the end of every swing. Only then, and only
        // while still attacking, is the target rechecked for being dead or out of range.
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

        // Transition table: Move can go to Attack, Death or Idle; Attack back to Move or Death;
        // Idle to Move or Death. Death gets no outgoing transition, so the zombie stays there
        // until destroyed.
        moveState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        attState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        attState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        moveState.AddTransition(Transition.Z_CantFindTarget, StateID.Z_Idle);
        idleState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        idleState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);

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

    //行走状态，移动的时候播放“Move_Front_Laser”
    internal class MoveState : FSMState
    {
        private NormalZombie target;
        private float speed;

        /// <summary>
        /// prevPos is the route point the current segment starts from, and nextPos the point it
        /// heads to; finalPos is the route end chosen in FindWay.
        /// </summary>
        private Transform prevPos;  //上一个点
        private Transform nextPos;  //下一个点
        private Transform finalPos;

        /// <summary>
        /// World units per second along the current segment, derived in FindWay from speed and the
        /// route's own distance.
        /// </summary>
        private float currDist;

        private dirt currDirt = dirt.forward;

        public MoveState(NormalZombie target, float speed)
        {
            stateID = StateID.Z_Move;
            this.target = target;
            this.speed = speed;
        }

        public override void DoBeforeEntering()
        {
            // firstSet is consumed on the first entry only. Later entries from Attack or Idle keep
            // the current segment and just refresh facing and animation.
            if (firstSet)
            {
                firstSet = false;

                target.transform.position = target.startPos.position;
                prevPos = target.startPos;
                // prevPos and nextPos both start at startPos, so the first FindWay takes startPos
                // as the segment start.
                nextPos = target.startPos;

                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);

                FindWay();

                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieCry, -1), target.transform.position);
            }
            else
            {
                CheckDirt();
            }
        }

        public override void DoUpdate()
        {
            // The segment is done once the distance covered from prevPos reaches the segment
            // length; for example, prev at 0, next at 4 and the zombie at 4.1 gives 4.1 >= 4, and
            // FindWay plans the next segment.
            if (Vector3.Distance(target.transform.position, prevPos.position) >= Vector3.Distance(nextPos.position, prevPos.position))
            {
                if (!FindWay())
                {
                    // FindWay has already switched to Idle because no survivor route exists, so
                    // this frame skips moving and the catch check.
                    return;
                }
            }

            Move();

            CheckTransition();
        }

        private void Move()
        {
            // Steps along the segment direction at currDist per second; any overshoot is removed
            // when FindWay snaps the position to the reached point.
            target.transform.position = target.transform.position + (nextPos.position - prevPos.position).normalized * currDist * Time.deltaTime;
        }

        private void CheckTransition()
        {
            // _hitTarget is replaced every frame by the survivor CheckCatch finds within
            // _attRange, possibly null. Death is checked first, so a zombie at zero hp never
            // enters Attack.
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
            // The point just reached becomes the new segment start.
            prevPos = nextPos;

            // The nearest survivor is chosen again at every route point, so the zombie can switch
            // survivors mid-route.
            target._hitTarget = SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position);

            RoutePoint[] res = SurvivorMananger.Instance.FindRoute(target._hitTarget);
            // Both route ends null means no reachable survivor: go to Idle and return false so
            // DoUpdate does not move.
            if (res[0] == null && res[1] == null)
            {
                fsm.PerformTransition(Transition.Z_CantFindTarget);
                OBTETIA.Util.OBTETIA_Debug.LogWarning("move to idel");
                return false;
            }
            // Of the two route ends, the zombie heads for the one it is not standing on: if
            // nextPos matches res[0] it takes res[1], otherwise res[0].
            if (nextPos.GetComponent<RoutePoint>().number == res[0].transform.GetComponent<RoutePoint>().number)
            {
                finalPos = res[1].transform;
            }
            else
            {
                finalPos = res[0].transform;
            }

            List<GameObject> way = RouteManager.Instance.FindWay(target.routeIndex, prevPos.gameObject, finalPos.gameObject);

            // A path needs the start plus at least one more point. With fewer, an error is logged,
            // nextPos stays unchanged and facing is still rechecked.
            if (way.Count <= 1)
            {
                OBTETIA.Util.OBTETIA_Debug.LogError("findway fault!");
            }
            else
            {
                // Snaps to the reached point before advancing, so per-frame overshoot does not
                // build up across segments.
                target.transform.position = nextPos.position;
                nextPos = way[1].transform;
                float dist = way[0].GetComponent<RoutePoint>().GetDistByPoint(nextPos.GetComponent<RoutePoint>());

                // Ground speed is scaled by world length over route distance: speed 2, world
                // length 4 and route distance 8 give currDist 2 × 4 / 8 = 1 unit per second.
                currDist = speed * (Vector3.Distance(prevPos.position, nextPos.position) / dist);
            }

            CheckDirt();

            return true;
        }

        private void CheckDirt()
        {
            // Segment angle maps to a facing: (-90, 75] is back, (75, 90] bottomBack, (90, 105]
            // bottomForward, and anything else forward. For example, 80 gives bottomBack, which
            // plays Down mirrored.
            float dirtAngle = OBTETIA.Util.Tools.Angle_360(prevPos.position, nextPos.position);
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

            switch (target.currDirt)
            {
                //移动以及站立攻击，朝前
                case eightDirt.forward:
                    // The clip is set only when a different one is playing, so the looping walk is
                    // not restarted at every route point; back-facing cases set flipX and forward
                    // ones clear it.
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1.0f;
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
                    target._animation.timeScale = 1.0f;
                    break;
                //向下跳，向后
                case eightDirt.bottomBack:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1.0f;
                    break;
                //向下跳，正向
                case eightDirt.down:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    target._animation.timeScale = 1.0f;
                    break;
                //向下跳，正向
                case eightDirt.bottomForward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1.0f;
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
        private NormalZombie target;

        public AttState(NormalZombie target)
        {
            stateID = StateID.Z_Attack;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // Subscribed on each entry and removed in DoBeforeLeaving and DoDestroy, so a single
            // handler is attached per stay in Attack.
            target._animation.state.Event += Att;

            target._animation.timeScale = 1.0f;
            // Loops on track 0; each loop's Complete reaches OnAnimationCompleted, which decides
            // whether to leave.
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
                // Damage lands only if the survivor is still within MaxAttackRange at the event
                // frame; a survivor that has moved away takes no hit from that swing.
                if (Vector3.Distance(target.transform.position, target._hitTarget.transform.position) > target.MaxAttackRange)
                    return;
                target._hitTarget.GetHit(target._damage, DamageType.Scratch);
            }
        }

        public void CheckTransitionToWalk()
        {
            // Runs at the end of every attack loop: returns to Move when the target is dead or
            // beyond MaxAttackRange, otherwise keeps swinging.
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
            // Per frame, Attack checks only for death; leaving for Move happens at swing ends.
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
        private NormalZombie target;

        public DeathState(NormalZombie target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1f;

            // Tracks are cleared and the death clip plays once on track 1. Bomb hits combine side
            // and facing: BOOMRIGHT on a forward-facing zombie plays the front clip and BOOMLEFT
            // plays the back clip, reversed when the zombie faces back.
            switch (target._finalBehitPart)
            {
                case EnemyHitType.HEADSHOOT:
                    target._animation.AnimationState.ClearTracks();
                    target._animation.AnimationState.SetAnimation(1, target.KnifeDieName, false);
                    break;
                case EnemyHitType.BOOMRIGHT:
                    target._animation.AnimationState.ClearTracks();
                    if (target.currDirt == eightDirt.forward || target.currDirt == eightDirt.bottomForward || target.currDirt == eightDirt.upperForward)
                    {
                        target._animation.AnimationState.SetAnimation(1, target.BombDieFrontName, false);
                    }
                    else
                    {
                        target._animation.AnimationState.SetAnimation(1, target.BombDieBackName, false);
                    }
                    break;
                case EnemyHitType.BOOMLEFT:
                    target._animation.AnimationState.ClearTracks();
                    if (target.currDirt == eightDirt.forward || target.currDirt == eightDirt.bottomForward || target.currDirt == eightDirt.upperForward)
                    {
                        target._animation.AnimationState.SetAnimation(1, target.BombDieBackName, false);
                    }
                    else
                    {
                        target._animation.AnimationState.SetAnimation(1, target.BombDieFrontName, false);
                    }
                    break;
                default:
                    target._animation.AnimationState.ClearTracks();
                    target._animation.AnimationState.SetAnimation(1, target.GunDieName, false);
                    break;
            }
            // The object is removed after 5 seconds, leaving time for the clip; EnemyManager is
            // told at once.
            GameObject.Destroy(target.gameObject, 5f);
            EnemyManager.Instance.EnemyDeath(target, false);
        }

        /// <summary>
        /// Empty, since Death has no way out.
        /// </summary>
        public override void DoUpdate()
        {

        }
    }

    //站立状态，无目标
    internal class IdleState : FSMState
    {
        private NormalZombie target;

        public IdleState(NormalZombie target)
        {
            stateID = StateID.Z_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // The idle clip plays once, not looped.
            target._animation.AnimationState.SetAnimation(0, target.IdleName, false);
        }

        public override void DoUpdate()
        {
            // Death is checked first; otherwise Move resumes as soon as any nearest survivor
            // exists, continuing its current segment.
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
            else if (SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position) != null)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }
    }
}
