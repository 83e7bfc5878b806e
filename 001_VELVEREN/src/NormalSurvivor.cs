/*
 * Drives one survivor with a four-state machine (Move, Idle, BeHit, Death). The states switch
 * Spine animations and move the transform between route waypoints. Update runs HP recovery every
 * frame and runs the current state's DoUpdate once readyToWork is set. Damage, MoveTo calls and
 * the end of the BeHit animation all reach the machine through the current state's transition
 * methods, so each call acts only when a matching state is current. Start builds the machine in
 * Move, whose first entry places the survivor at _startPoint, so that point must be set
 * beforehand.
 */
using Spine.Unity;
using OBTETIA.Util;
using System.Collections.Generic;
using UnityEngine;
using AW.Protobuf;

public class NormalSurvivor : SurvivorBase
{
    private FSNSystem fsm;

    private SkeletonAnimation _animation;

    /// <summary>
    /// Names of Spine animations that the states look up; they must match animations in the
    /// skeleton.
    /// </summary>
    public string BeHitName = "BeHit";
    public string DeathName = "Death";
    public string IdleName = "Idle";
    public string PistolIdleName = "Pistol_Idle";
    public string PistolAttName = "Pistol_Att";
    public string DownName = "Down";
    public string MoveName = "Run";
    public string PistolReloadName = "Pistol_Reload";
    public string WarningName = "Warning";
    public string AttackEventName = "Event_Shoot";

    private void Awake()
    {
        _type = SurvivorType.NORMAL_SURVIVOR;
    }
    private void Start()
    {
        _animation = GetComponent<SkeletonAnimation>();
        InitFSM();
        
    }



    private void Update()
    {
        HPRecovery();
        if (readyToWork)
        {
            fsm.CurrentState.DoUpdate();
        }
    }
    public override void Init(SurvivorData data)
    {
        base.Init(data);
        // These values replace whatever base.Init set, and MinHP starts equal to the full 20.
        _maxHP = 20;
        _hp = _maxHP;
        MinHP = _maxHP;
        _beHitTimer = 10f;
        _attRange = 15f;
        _damage = 3f;
        _posRange = 1f;
    }

    private void FixedUpdate()
    {
        
    }
    private void OnDestroy()
    {
        // Removes the handlers added in InitFSM and lets the current state run its teardown.
        _animation.AnimationState.Complete -= OnAnimationCompleted;
        _animation.AnimationState.Start -= OnAnimationStarted;
        fsm.CurrentState.DoDestroy();
    }

    public override void GetHit(float damage, DamageType damageType = DamageType.Scratch)
    {
        base.GetHit(damage, damageType);
        // Only Idle, Move and BeHit react here. Idle and Move go to Death or BeHit, while BeHit
        // only moves on to Death, so a hit during BeHit does not restart its animation. In Death
        // the state machine does nothing.
        if (fsm.CurrentState.ID == StateID.S_Idle)
        {
            idleState.CheckTransitionToBeHit();
        }
        else if (fsm.CurrentState.ID == StateID.S_Move)
        {
            moveState.CheckTransitionToBeHit();
        }
        else if (fsm.CurrentState.ID == StateID.S_BeHit)
        {
            beHitState.CheckTransitionToBeHit();
        }
    }

    void OnAnimationCompleted(Spine.TrackEntry state)
    {
        // BeHit plays without looping, so its completion is what returns the survivor from BeHit
        // to the state it left.
        if (state.animation.Name == BeHitName)
        {
            if (fsm.CurrentState.ID == StateID.S_BeHit)
            {
                beHitState.CheckTransition();
            }
        }
    }

    void OnAnimationStarted(Spine.TrackEntry state)
    {

    }




    protected void InitFSM()
    {
        fsm = new FSNSystem();
        moveState = new MoveState(this, 1.5f);
        beHitState = new BeHitState(this);
        deathState = new DeathState(this);
        idleState = new IdleState(this);

        // Death can be reached from every other state and has no way out; BeHit returns only to
        // Idle or Move.
        moveState.AddTransition(Transition.S_BeHit, StateID.S_BeHit);
        moveState.AddTransition(Transition.S_NeedDeath, StateID.S_Death);
        moveState.AddTransition(Transition.S_NeedIdle, StateID.S_Idle);

        idleState.AddTransition(Transition.S_BeHit, StateID.S_BeHit);
        idleState.AddTransition(Transition.S_NeedDeath, StateID.S_Death);
        idleState.AddTransition(Transition.S_NeedMove, StateID.S_Move);

        beHitState.AddTransition(Transition.S_NeedIdle, StateID.S_Idle);
        beHitState.AddTransition(Transition.S_NeedMove, StateID.S_Move);
        beHitState.AddTransition(Transition.S_NeedDeath, StateID.S_Death);

        fsm.AddState(moveState);
        fsm.AddState(beHitState);
        fsm.AddState(deathState);
        fsm.AddState(idleState);
        fsm.Start(StateID.S_Move);

        _animation.AnimationState.Complete += OnAnimationCompleted;
        _animation.AnimationState.Start += OnAnimationStarted;
    }

    public override void MoveTo(int pointIndex)
    {
        // The old destination becomes the new start, looked up by the current _endPoint's number,
        // so _endPoint must already be set. While in Move nothing switches; the running MoveState
        // reads the new _endPoint at its next waypoint.
        _startPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex,_endPoint.number);
        _endPoint = RouteManager.Instance.GetWayPointByIndex(routeIndex,pointIndex);
        if (fsm.CurrentState.ID == StateID.S_BeHit)
        {
            beHitState.CheckTransitionToWalk();
        }
        else if (fsm.CurrentState.ID == StateID.S_Idle)
        {
            idleState.CheckTransitionToWalk();
        }
    }


    #region 状态类

    private MoveState moveState;
    class MoveState : FSMState
    {
        private NormalSurvivor target;

        /// <summary>
        /// Base speed factor passed in by InitFSM; FindWay scales it for each segment.
        /// </summary>
        private float speed;

        private Transform prevPos;

        private Transform nextPos;

        /// <summary>
        /// Per-segment rate that Move uses on non-falling segments; see FindWay.
        /// </summary>
        private float currDist;

        private dirt currDirt = dirt.forward;         //starter direction is forward when find a way.

        /// <summary>
        /// Falling speed on downward segments, set to DataManager.V0 in CheckDirt and increased by
        /// gravity in Move.
        /// </summary>
        private float acceleration;

        private bool isDown;
        
        public MoveState(NormalSurvivor target, float speed)
        {
            stateID = StateID.S_Move;
            this.target = target;
            this.speed = speed;
        }

        public override void DoBeforeEntering()
        {
            // Only the first entry sets up the route. Later entries, after BeHit or Idle, keep the
            // current segment and only restore the direction-based animation and flip through
            // CheckDirt.
            if (firstSet)
            {
                firstSet = false;
                isDown = false;
                acceleration = 0f;
                target._animation.AnimationState.SetAnimation(0, target.MoveName, true);     
                prevPos = target._startPoint.transform;
                // Both ends start at _startPoint so that FindWay, which copies nextPos into
                // prevPos, begins the path there.
                nextPos = target._startPoint.transform;
                target.transform.position = prevPos.position;
                FindWay();
            }
            else
            {
                CheckDirt();
            }
        }

        public override void DoUpdate()
        {
            // The segment ends once the distance covered from prevPos reaches its length; FindWay
            // then picks the next segment before this frame's move.
            if(Vector3.Distance(target.transform.position, prevPos.position) >= Vector3.Distance(nextPos.position, prevPos.position))
            {
                if(!FindWay())
                {
                    return;
                }
            }

            Move();
            CheckTransition();

            
        }

        private void Move()
        {
            if (isDown)
            {
                // Downward segments accelerate: speed grows by G each second from the V0 set in
                // CheckDirt and is applied along the segment direction.
                acceleration += DataManager.G * Time.deltaTime;
                target.transform.position = target.transform.position + (nextPos.position - prevPos.position).normalized * acceleration * Time.deltaTime;
            }
            else
            {
                // Other segments move at a fixed 30 times currDist units per second.
                target.transform.position = target.transform.position + (nextPos.position - prevPos.position).normalized * 30 * currDist * Time.deltaTime;
            }
        }

        private void CheckTransition()
        {
            // Only the last segment, the one toward _endPoint, can end the move.
            if (nextPos == target._endPoint.transform)
            {
                // destPos sits the fraction _posRange along that segment. With _posRange 1 from
                // Init it is the end point itself, while 0.5 would stop halfway.
                Vector3 destPos = prevPos.position + (target._endPoint.transform.position - prevPos.position) * target._posRange;
                if(Vector3.Distance(target.transform.position, prevPos.position) >= Vector3.Distance(destPos, prevPos.position))
                {                    
                    fsm.PerformTransition(Transition.S_NeedIdle);
                }
            }
        }

        public void CheckTransitionToBeHit()
        {
            if (target._isDeath)
            {
                fsm.PerformTransition(Transition.S_NeedDeath);
            }
            else
            {
                fsm.PerformTransition(Transition.S_BeHit);
            }
        }

        private bool FindWay()
        {
            // The point just reached becomes the segment start, and the path is requested from it
            // to _endPoint; list[0] is taken as the current point and list[1] as the next.
            prevPos = nextPos;
            List<GameObject> list = RouteManager.Instance.FindWay(target.routeIndex,prevPos.gameObject, target._endPoint.gameObject);
            if(list.Count <= 1)
            {
                OBTETIA_Debug.LogError("findway fault!");
            }
            else
            {
                // Snaps the survivor onto the point just reached (nextPos still refers to it
                // here), removing the last frame's overshoot.
                target.transform.position = nextPos.position;
                nextPos = list[1].transform;
                target._startPoint = prevPos.GetComponent<RoutePoint>();
                float dist = list[0].GetComponent<RoutePoint>().GetDistByPoint(nextPos.GetComponent<RoutePoint>());

                // Speed is scaled by straight length over the route distance from GetDistByPoint.
                // For example, speed 1.5, straight length 4 and route distance 8 give 0.75, so
                // Move travels 22.5 units per second.
                currDist = speed * (Vector3.Distance(prevPos.position, nextPos.position) / dist);
            }

            // CheckDirt runs in both branches, updating facing and animation for whatever segment
            // is now held.
            CheckDirt();
            return true;
        }

        private void CheckDirt()
        {
            // Angle bands: above -90 up to 75 is back, above 75 up to 90 is bottomBack, above 90
            // up to 105 is bottomForward, and everything else is forward. For example, 80 gives
            // bottomBack.
            float angle = Tools.Angle_360(prevPos.position, nextPos.position);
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
            // Cleared first so a level segment never carries falling speed; the downward cases
            // then set it to V0.
            acceleration = 0f;
            switch (target.currDirt)
            {
                case eightDirt.forward:
                    // The move animation is set only when a different one is playing, so a looping
                    // run is not restarted at each waypoint.
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.MoveName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.MoveName, true);
                    }
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1.0f;
                    isDown = false;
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
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1.0f;
                    isDown = false; break;
                case eightDirt.bottomBack:
                    // The downward cases play Down and set isDown, so Move takes the accelerating
                    // branch.
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.skeleton.flipX = true;
                    target._animation.timeScale = 1.0f;
                    acceleration = DataManager.V0;
                    isDown = true;
                    break;
                case eightDirt.down:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.timeScale = 1.0f;
                    acceleration = DataManager.V0;
                    isDown = true;
                    break;
                case eightDirt.bottomForward:
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.DownName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.DownName, true);
                    }
                    target._animation.skeleton.flipX = false;
                    target._animation.timeScale = 1.0f;
                    acceleration = DataManager.V0;
                    isDown = true;
                    break;
                default:
                    OBTETIA_Debug.LogError("using undefined dirt");
                    break;
            }
        }
    }

    private DeathState deathState;
    class DeathState : FSMState
    {
        private NormalSurvivor target;

        public DeathState(NormalSurvivor target)
        {
            stateID = StateID.S_Death;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            target._animation.timeScale = 1.0f;
            // Death plays once on track 1, above track 0, and the manager is told at once rather
            // than when the animation ends.
            target._animation.AnimationState.SetAnimation(1, target.DeathName, false);

            SurvivorMananger.Instance.SurvivorDeath(target);
        }

        public override void DoUpdate()
        {
            
        }
    }

    private IdleState idleState;
    class IdleState : FSMState
    {
        private NormalSurvivor target;

        private EnemyBase targetEnemy;

        public IdleState(NormalSurvivor target)
        {
            stateID = StateID.S_Idle;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            if (firstSet)
            {
                firstSet = false;
            }
            // Both time scales are reset because BeHit slows the animation to 0.8.
            target._animation.timeScale = 1.0f;
            target._animation.AnimationState.TimeScale = 1.0f;

            target._animation.AnimationState.SetAnimation(0, target.IdleName, true);

        }

        public override void DoUpdate()
        {
            // With no living target, the survivor idles and searches each frame for the nearest
            // enemy within _attRange of its shoot point.
            if (targetEnemy == null || targetEnemy.IsDeath)
            {
                target._animation.AnimationState.TimeScale = 1.0f;
                if (target._animation.AnimationState.GetCurrent(0).animation.name != target.IdleName)
                {
                    target._animation.AnimationState.SetAnimation(0, target.IdleName, true);
                }
                FindTargetEnemy();
            }
            else
            {      
                // Faces the target, flipping when the enemy lies to the left.
                if(targetEnemy.transform.position.x - target.transform.position.x < 0)
                {
                    target._animation.skeleton.flipX = true;
                }
                else
                {
                    target._animation.skeleton.flipX = false;
                }


                // The target is kept only while the shoot point's height is strictly between the
                // enemy's foot and head. With foot 0, head 3 and shoot point 2 it stays and
                // Warning plays; with foot 2.5 it is dropped, and a new search starts next frame.
                if (target._shootPoint.position.y > targetEnemy.FootPoint.position.y && target._shootPoint.position.y < targetEnemy.HeadPoint.position.y)
                {
                    target._animation.AnimationState.TimeScale = 1.0f;
                    if (target._animation.AnimationState.GetCurrent(0).animation.name != target.WarningName)
                    {
                        target._animation.AnimationState.SetAnimation(0, target.WarningName, true);
                    }
                }
                else
                {
                    targetEnemy = null;
                    return;
                }
                
                // A target whose weight center is farther than _attRange from the shoot point is
                // also dropped.
                if(Vector3.Distance(target._shootPoint.position, targetEnemy.WeightCenter.position) > target._attRange)
                {
                    targetEnemy = null;
                    return;
                }
            }
        }

        private void FindTargetEnemy()
        {
            targetEnemy = EnemyManager.Instance.FindNearlyEnemy(target._shootPoint.position, target._attRange);
        }



        public void CheckTransitionToBeHit()
        {
            if (target._isDeath)
            {
                fsm.PerformTransition(Transition.S_NeedDeath);
            }
            else
            {
                fsm.PerformTransition(Transition.S_BeHit);
            }
        }

        public void CheckTransitionToWalk()
        {
            fsm.PerformTransition(Transition.S_NeedMove);
        }
    }

    private BeHitState beHitState;
    class BeHitState : FSMState
    {
        private NormalSurvivor target;

        public BeHitState(NormalSurvivor target)
        {
            stateID = StateID.S_BeHit;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            // Slows the hit animation to 0.8; Idle, Death and the direction cases of Move set it
            // back to 1.
            target._animation.timeScale = 0.8f;
            target._animation.AnimationState.SetAnimation(0, target.BeHitName, false);
        }

        public void CheckTransition()
        {
            // Returns to the state recorded before BeHit; any other previous state only logs an
            // error and stays in BeHit.
            switch (target.fsm.PreState)
            {
                case StateID.S_Idle:
                    fsm.PerformTransition(Transition.S_NeedIdle);
                    break;
                case StateID.S_Move:
                    fsm.PerformTransition(Transition.S_NeedMove);
                    break;
                default:
                    OBTETIA_Debug.LogError(target.fsm.PreState.ToString() + "changeError");
                    break;
            }
        }

        public void CheckTransitionToBeHit()
        {
            // While in BeHit, a further hit matters only if it killed the survivor.
            if (target._isDeath)
            {
                fsm.PerformTransition(Transition.S_NeedDeath);
            }
        }
        public void CheckTransitionToWalk()
        {
            // Called by MoveTo, which cuts the hit animation short to start moving.
            fsm.PerformTransition(Transition.S_NeedMove);
        }

        public override void DoUpdate()
        {
            
        }
    }
    #endregion
}
