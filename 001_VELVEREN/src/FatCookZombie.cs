/*
 * Enemy driven by a four-state machine (moving, attacking, idle and dying), where each state is a
 * nested class that reads and writes the outer zombie's fields directly. Start builds the machine
 * in the Move state and hooks Spine animation callbacks; Update then ticks the current state only
 * while readyToWork is set. Moving follows route points toward the nearest survivor, picks a
 * facing plus walking or downhill motion for each segment, and switches to attacking once a
 * survivor is within attack range. Attacks deal damage on a named Spine event, and the end of each
 * attack clip decides whether to resume moving.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTETIA.Util;
using Spine;
using AW.Protobuf;

public class FatCookZombie : EnemyBase
{
    private FSNSystem fsm;
    public GameObject Bullet;
    public GameObject ShootPoint;

    /// <summary>
    /// All death variants play the same clip, and idle and downhill motion reuse the walk clip.
    /// DeathState's branching and CheckDirt's clip comparisons therefore only change behaviour if
    /// these names differ.
    /// </summary>
    private string KnifeDieName = "Death";
    private string GunDieName = "Death";
    private string BombDieBackName = "Death";
    private string BombDieFrontName = "Death";
    private string IdleName = "Walk";
    private string DownName = "Walk";
    private string MoveName = "Walk";
    private string AttName = "Attack";
    private string AttackEventName = "Event_Att"; 
    /// <summary>
    /// Survivor found by the last route search or range check. Both transitions into the attack
    /// state require it to be non-null, and AttState damages it and reads IsDeath from it.
    /// </summary>
    private SurvivorBase _hitTarget;

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        // baseOrderCount is not forwarded, so the base always receives 0. The spawn point is
        // looked up after base.Init, on route routeIndex at the item's startIndex.
        base.Init(data, enemyData, needMove, typeSet, 0);
    	startPos = RouteManager.Instance.GetPointByIndex(routeIndex, data.startIndex);

        // Per-part hit rates handed to the base class: head 4, body 1, arms and legs 0.8.
        _bodyHitRate = 1;
        _ArmHitRate = 0.8f;
        _LegHitRate = 0.8f;
        _HeadHitRate = 4;
    }

    void Awake()
    {
    }

    void Start()
    {
        // The state machine and animation hooks are created here, so they exist only from the
        // first frame on.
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

    void OnDestroy()
    {
        // Unhooks both Spine callbacks and lets the current state release its own, such as
        // AttState's event handler.
        _animation.AnimationState.Complete -= OnAnimationCompleted;
        _animation.AnimationState.Start -= OnAnimationStarted;
        fsm.CurrentState.DoDestroy();
    }

    private void OnAnimationCompleted(TrackEntry state)
    {
        // Only an attack clip finishing while still in the attack state can end an attack. Spine
        // raises Complete on every loop of a looping clip, so this runs after each swing.
        if (state.animation.Name == AttName && fsm.CurrentState.ID == StateID.Z_Attack)
        {
            attState.CheckTransitionToWalk();
        }
    }

    private void OnAnimationStarted(TrackEntry state)
    {
    }


    /// <summary>
    /// Transition table: Move goes to Attack, Death or Idle; Attack goes to Move or Death; Idle
    /// goes to Move, Death or Attack. Death has no exits, so a dead zombie stays in it until
    /// destroyed.
    /// </summary>
    protected void InitFSM()
    {
        fsm = new FSNSystem();


        moveState = new MoveState(this, _speed);
        attState = new AttState(this);
        deathState = new DeathState(this);
        idleState = new IdleState(this);

        moveState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);
        moveState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        attState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        attState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        moveState.AddTransition(Transition.Z_CantFindTarget, StateID.Z_Idle);
        idleState.AddTransition(Transition.Z_NeedMove, StateID.Z_Move);
        idleState.AddTransition(Transition.Z_NeedDeath, StateID.Z_Death);
        idleState.AddTransition(Transition.Z_NeedAttack, StateID.Z_Attack);

        fsm.AddState(moveState);
        fsm.AddState(attState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);

        fsm.Start(StateID.Z_Move);

        _animation.AnimationState.Complete += OnAnimationCompleted;
        _animation.AnimationState.Start += OnAnimationStarted;
    }

    private MoveState moveState;
    private AttState attState;
    private DeathState deathState;
    private IdleState idleState;


    class MoveState : FSMState
    {
        FatCookZombie target;
        float speed;

        public MoveState(FatCookZombie target, float speed)
        {
            stateID = StateID.Z_Move;
            this.target = target;
            this.speed = speed;
        }

        /// <summary>
        /// The first entry places the zombie at its spawn point with prevPos and nextPos both set
        /// to it, so FindWay keeps the spawn as the first segment's start. Later entries, coming
        /// from Attack or Idle, only recompute facing for the current segment.
        /// </summary>
        public override void DoBeforeEntering()
        {
            if (firstSet)
            {
                firstSet = false;
                target.isDown = false;
                target.acceleration = 0;
                target.transform.position = target.startPos.position;
                target.prevPos = target.startPos;
                target.nextPos = target.startPos;
                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                FindWay();
                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieCry), target.transform.position, false);
            }
            else
            {
                CheckDirt();
            }
        }

        public override void DoUpdate()
        {
            // A zombie with needMove off never walks: each frame it either attacks a survivor in
            // range or drops to Idle, which keeps checking.
            if (!target.needMove)
            {
                target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
                if (target._hitTarget != null)
                {
                    OBTETIA_Debug.LogWarning("move to att");
                    fsm.PerformTransition(Transition.Z_NeedAttack);
                }
                else
                {
                    fsm.PerformTransition(Transition.Z_CantFindTarget);
                }
                return;
            }

            // A segment is done once the distance travelled from prevPos reaches the segment
            // length, for example 3.1 from a point 3 units away. FindWay then snaps to nextPos and
            // picks the following point, which normally removes the overshoot.
            if (Vector3.Distance(target.transform.position, target.prevPos.position)
                >= Vector3.Distance(target.nextPos.position, target.prevPos.position))
            {
                if (!FindWay())
                {
                    // FindWay returns false only after it has already switched to Idle, so nothing
                    // else runs this frame.
                    return;
                }
            }
            Move();
            CheckTransition();
        }

        private void Move()
        {
            if (target.isDown)
            {
                // Downhill motion accelerates: speed starts at the V0 set by CheckDirt and grows
                // by G every second, so after 0.5 s it is V0 + G/2. Each step is taken along the
                // segment direction.
                target.acceleration += DataManager.G * Time.deltaTime;
                target.transform.position = target.transform.position +
                       (target.nextPos.position - target.prevPos.position).normalized * target.acceleration * Time.deltaTime;
            }
            else
            {
                // Level walking uses currDist, computed once per segment by FindWay, as a constant
                // speed.
                target.transform.position = target.transform.position +
                                            (target.nextPos.position - target.prevPos.position).normalized * target.currDist * Time.deltaTime;
            }
        }

        private void CheckTransition()
        {
            // Death is checked before a survivor in range, so a zombie at 0 HP dies even when it
            // could attack.
            target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
            else if (target._hitTarget != null)
            {
                OBTETIA_Debug.LogWarning("move to att");
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
        }

        private bool FindWay()
        {
            // The point just reached becomes the new segment start before the route is searched
            // from it.
            target.prevPos = target.nextPos;
            target._hitTarget = SurvivorMananger.Instance.GetNearlySurvivor(target.transform.position);
            RoutePoint[] pos = SurvivorMananger.Instance.FindRoute(target._hitTarget);
            // When no survivor can be reached, the zombie goes idle and the caller has to stop,
            // because the state has already changed.
            if (pos[0] == null && pos[1] == null)
            {
                fsm.PerformTransition(Transition.Z_CantFindTarget);
                OBTETIA_Debug.LogWarning("move to idel");
                return false;
            }
            // nextPos still equals the point just reached. If that point is pos[0], the goal
            // becomes pos[1]; otherwise it is pos[0], so the zombie does not target the point it
            // stands on.
            if (target.nextPos.GetComponent<RoutePoint>().number == pos[0].transform.GetComponent<RoutePoint>().number)
            {
                target.finalPos = pos[1].transform;
            }
            else
            {
                target.finalPos = pos[0].transform;
            }

            List<GameObject> actions = RouteManager.Instance.FindWay(target.routeIndex, target.prevPos.gameObject,
                                           target.finalPos.gameObject);
            // With fewer than two points there is no next step: the error is logged, position and
            // nextPos stay as they are, and true is still returned.
            if (actions.Count <= 1)
            {
                OBTETIA_Debug.LogError("findway fault!");
            }
            else
            {
                // Snaps onto the reached point so the last frame's overshoot does not carry into
                // the new segment; actions[1] is the first point after it.
                target.transform.position = target.nextPos.position;
                target.nextPos = actions[1].transform;

                // Speed is scaled by straight-line length over the distance the route point
                // reports. For example, speed 2, straight length 3 and reported distance 6 give
                // currDist 1, so the segment takes 3 s, the same as 6 at speed 2.
                float dist = actions[0].GetComponent<RoutePoint>().GetDistByPoint(target.nextPos.GetComponent<RoutePoint>());
                target.currDist = speed * (Vector3.Distance(target.prevPos.position, target.nextPos.position) / dist);
            }

            CheckDirt();
            return true;
        }

        private void CheckDirt()
        {
            // The segment angle picks the facing. For example, 80 falls in (75, 90], which gives
            // bottomBack: flipped skeleton, downhill clip, and accelerating motion from V0.
            float angle = Tools.Angle_360(target.prevPos.position, target.nextPos.position);
            if (angle > -90 && angle <= 75)
            {
                target.currDirt = eightDirt.back;
            }
            else if (angle > 75 && angle <= 90)
            {
                target.currDirt = eightDirt.bottomBack;
            }
            else if (angle > 90 && angle <= 105)
            {
                target.currDirt = eightDirt.bottomForward;
            }
            else
            {
                target.currDirt = eightDirt.forward;
            }
            // Acceleration is cleared on every segment so falling speed never carries over; the
            // downhill cases then restart it at V0.
            target.acceleration = 0;
            switch (target.currDirt)
            {
                case eightDirt.forward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    }
                    target._animation.skeleton.flipX = false;
                    // The walk clip plays at a rate equal to currDist, so a currDist of 1.5 plays
                    // it at 1.5 times normal speed.
                    target._animation.timeScale = 1f * target.currDist;
                    target.isDown = false;
                    break;
                case eightDirt.upperForward:
                    break;
                case eightDirt.up:
                    break;
                case eightDirt.upperBack:
                    break;
                case eightDirt.back:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    }
                    // back differs from forward only in flipping the skeleton.
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1f * target.currDist;
                    target.isDown = false;
                    break;
                case eightDirt.bottomBack:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1f;
                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;
                case eightDirt.down:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }

                    target._animation.timeScale = 1f;
                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;
                case eightDirt.bottomForward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1f;
                    target.acceleration = DataManager.V0;
                    target.isDown = true;
                    break;
                default:
                    OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }
        }
    }

    class AttState : FSMState
    {
        FatCookZombie target;

        public AttState(FatCookZombie target)
        {
            stateID = StateID.Z_Attack;
            this.target = target;
        }

        /// <summary>
        /// The Spine event handler is attached on every entry and removed in DoBeforeLeaving and
        /// DoDestroy, so it is active only while attacking. The attack clip loops at half speed.
        /// </summary>
        public override void DoBeforeEntering()
        {
            target._animation.state.Event += Att;
            target._animation.timeScale = 0.5f;
            target._animation.AnimationState.SetAnimation(0, target.AttName, true);
        }

        public override void DoUpdate()
        {
            CheckTransition();
        }

        public void Att(TrackEntry trackEntry, Spine.Event e)
        {
            // Damage lands on the named event of each swing, and only if the target is still
            // within MaxAttackRange. A survivor who has stepped out of range takes nothing from
            // that swing.
            if (e.Data.Name == target.AttackEventName)
            {
                if (Vector3.Distance(target.transform.position,
                        target._hitTarget.transform.position) <= target.MaxAttackRange)
                {
                    target._hitTarget.GetHit(target._damage, DamageType.Scratch);
                }
            }
        }

        /// <summary>
        /// Called from the clip completion callback, so the zombie keeps swinging until a swing
        /// ends with the target dead or out of range, and then resumes moving.
        /// </summary>
        public void CheckTransitionToWalk()
        {
            if (target._hitTarget.IsDeath)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
            else if (Vector3.Distance(target.transform.position,
                         target._hitTarget.transform.position) > target.MaxAttackRange)
            {
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }

        public void CheckTransition()
        {
            // The per-frame check covers only death; leaving for Move waits for a swing to finish.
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

    class DeathState : FSMState
    {
        FatCookZombie target;

        public DeathState(FatCookZombie target)
        {
            stateID = StateID.Z_Death;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1f;
            // The final hit part selects the death clip. The object is destroyed 5 seconds later,
            // while EnemyManager is told straight away.
            switch (target._finalBehitPart)
            {
                case EnemyHitType.HEADSHOOT:
                    target._animation.AnimationState.SetAnimation(0,target.KnifeDieName, false);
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

            Destroy(target.gameObject, 5f);
            EnemyManager.Instance.EnemyDeath(target);
        }
        

        public override void DoUpdate()
        {
        }
    }

    class IdleState : FSMState
    {
        FatCookZombie target;

        public IdleState(FatCookZombie target)
        {
            stateID = StateID.Z_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1;
            target._animation.AnimationState.SetAnimation(0, target.IdleName, true);
            // A Random.Range(0f, 2f) value above 1 leaves the skeleton unflipped and otherwise
            // flips it, so both facings are about equally likely.
            target._animation.skeleton.flipX = Random.Range(0f, 2f) > 1f ? false : true;
        }

        public override void DoUpdate()
        {
            CheckTransition();
        }

        public void CheckTransition()
        {
            // Priority is death first, then a survivor in range, then resuming the walk when
            // needMove is on. With needMove off and no survivor in range, the zombie stays idle.
            target._hitTarget = SurvivorMananger.Instance.CheckCatch(target._attRange, target.transform.position);
            if (target._hp <= 0)
            {
                fsm.PerformTransition(Transition.Z_NeedDeath);
            }
            else if (target._hitTarget != null)
            {
                OBTETIA_Debug.LogWarning("move to att");
                fsm.PerformTransition(Transition.Z_NeedAttack);
            }
            else if (target.needMove)
            {
                OBTETIA_Debug.LogWarning("move to move");
                fsm.PerformTransition(Transition.Z_NeedMove);
            }
        }
    }
}
