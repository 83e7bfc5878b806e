/*
 * Holds the shared state and behaviour of an enemy, from spawn to death. Init reads level-scaled
 * stats from EnemyData, registers with EnemyManager and, depending on the start point, sets up one
 * of three arrivals: waiting for a moving crane platform, hanging from a parachute, or rising with
 * a tombstone. BaseUpdate is public and is not a Unity message, so its caller drives the per-frame
 * work. It advances whichever arrival is active or else reads the terrain normal to scale gravity,
 * then fades the HP and shield bars and pulses the acceleration-band tint. Damage enters through
 * GetHit, which routes by damage type and body part into the virtual hit handlers, fixes the death
 * flag and final hit part, then either calls RemoveAllCollider and OnDeath or records HP and
 * shield fractions in ReplayManager. Unity trigger callbacks feed platform attachment, band speed
 * changes and route-point jumps and falls, and many empty virtual hooks are left for derived
 * enemies.
 */
using UnityEngine;
using System.Collections;
using OBTETIA.Util;
using AW.Protobuf;
using System.Collections.Generic;

/// <summary>
/// Derives from ObjectBase. Init sets _objectType to Enemy and calls AddObject before anything
/// else. ID and GetRandom, used below, are inherited members.
/// </summary>
public class EnemyBase : ObjectBase
{
    /// <summary>
    /// Spine skeleton fetched by Init from the same GameObject. It may be null, and both the
    /// skin-name lookup in Init and BoomGetHit check for that before using it.
    /// </summary>
    protected Spine.Unity.SkeletonAnimation _animation;
    public bool IsDe;
    protected EnemyController _controller;
    /// <summary>
    /// Returns _hp as stored. After a killing blow it can be negative until ChangeHpBar or HPRevise
    /// clamps it.
    /// </summary>
    public float HP { get { return _hp; } }

    public bool IsDeath { get { return _isDeath; } }
    public EnemyHitType FinalBehitPart { get { return _finalBehitPart; } }

    protected float _hp;

    /// <summary>
    /// HP seen on the previous HpCheckChanged call. Any difference from _hp re-requests the HP bar
    /// and restarts its hold timer.
    /// </summary>
    protected float _preHP;

    /// <summary>
    /// Replaced in Init by MaxHp times the level HP rate. It is the divisor for the bar scale, the
    /// replay fractions and the shield size.
    /// </summary>
    protected float _maxHP = 30;

    protected float _damage = 1;

    protected float _attRange = 1;

    protected float MaxAttackRange = 2;

    protected float _speed = 1;

    protected float _speedRate = 1;

    /// <summary>
    /// Eases toward _targetBandSpeedRate in AccBandsUpdate on every update, so the speed change on
    /// a band ramps in rather than snapping. A value of 1 means no band effect.
    /// </summary>
    protected float _bandsSpeedRate = 1;

    /// <summary>
    /// Set from the band's SpeedRate when entering an acceleration band, and reset to 1 when
    /// leaving it.
    /// </summary>
    protected float _targetBandSpeedRate = 1;

    /// <summary>
    /// Speed the animation matches at rate 1. Init divides the rolled speed by it; for example, 1.2
    /// / 0.8 gives an _animatorSpeed of 1.5.
    /// </summary>
    protected float _baseSpeed;

    /// <summary>
    /// Tint the sprites pulse toward while on a speed-up band. It is parsed with Tools.HexToColor
    /// on each AccBandsUpdate.
    /// </summary>
    protected string _accColor = "EB8534FF";

    /// <summary>
    /// Scales the pulse step, which is the full start-to-tint difference times this speed per
    /// second. One sweep therefore takes about 1 / 1.5 ≈ 0.67 s.
    /// </summary>
    protected float _accSpeed = 1.5f;

    protected string _deeColor = "44C7E1FF";

    /// <summary>
    /// At 0.45 per second, one sweep toward the slow-down tint takes about 2.2 s.
    /// </summary>
    protected float _deeSpeed = 0.45f;

    /// <summary>
    /// AccBandsUpdate checks _isAccing before _isDeeing, so if both are set the speed-up pulse
    /// wins.
    /// </summary>
    protected bool _isAccing;

    protected bool _isDeeing;

    /// <summary>
    /// Direction of the tint pulse: true moves back toward the start colour, false moves toward the
    /// band tint. It defaults to false, so the first sweep heads to the tint, and leaving a band
    /// sets it to true.
    /// </summary>
    protected bool _isColorGo;

    /// <summary>
    /// Parallel to _allACCStartColor, where index i holds the original colour of renderer i. Both
    /// lists are filled by ColorRecursive and stay null until the first acceleration band is
    /// entered.
    /// </summary>
    protected List<SpriteRenderer> _allACCSpriteRenderers;

    protected List<Color> _allACCStartColor;

    protected bool _isDeath;

    #region 血条计算
    //血条transform
    public Transform HPSlider;
    //血条背景sr
    public SpriteRenderer HPSliderBG;
    //血条sr
    public SpriteRenderer HPSliderFront;

    //护盾血条transform
    public Transform ShieldHPSlider;
    //护盾血条背景sr
    public SpriteRenderer ShieldHPSliderBG;
    //护盾血条sr
    public SpriteRenderer ShieldHPSliderFront;

    //血条需要显示状态
    bool _hpBarNeedShow = false;

    /// <summary>
    /// Seconds the bars stay requested after the last HP or shield change. HPBarHide then clears
    /// the request and the fade-out begins.
    /// </summary>
    float _hpBarHoldTimer = 0;
    float _hpBarHoldTime = 3f;

    /// <summary>
    /// Alpha per second during fade-in. From fully hidden to fully shown takes about 1 / 3.5 ≈ 0.29
    /// s.
    /// </summary>
    float _hpBarShowSpeed = 3.5f;
    /// <summary>
    /// Alpha per second during fade-out, used whenever no bar request is active. A full fade-out
    /// takes 0.8 s.
    /// </summary>
    float _hpBarHoldSpeed = 1.25f;
    #endregion

    //护盾物体
    public GameObject Shied;
    //护盾HP与怪物HP比率
    public float ShiedHPPercent = 1;
    /// <summary>
    /// Shield HP, set to ShiedHPPercent × _maxHP when a shield object exists; for example, 0.5 ×
    /// 150 = 75. The shield bar and replay fraction divide by that same product.
    /// </summary>
    protected float currShiedHP;

    //是否计算爆头
    public bool HeadProduct;


    //图片层级代码处理使用
    int orderInLayer;
    #region enemyBase数值
    protected bool _isKickBack;


    /// <summary>
    /// Multipliers applied by BodyGetHit, ArmGetHit and LegGetHit. They are not assigned in this
    /// class, so they stay 0 unless a derived enemy sets them. HeadGetHit applies damage unscaled.
    /// </summary>
    protected float _bodyHitRate;
    protected float _ArmHitRate;
    protected float _LegHitRate;
    protected float _HeadHitRate;

    /// <summary>
    /// Ratio of the rolled speed to _baseSpeed, computed in Init.
    /// </summary>
    protected float _animatorSpeed;

    /// <summary>
    /// Not assigned in this class. When there is no Spine skeleton, BoomGetHit compares the rounded
    /// current X scale with it to tell which way the enemy faces.
    /// </summary>
    protected float startScaleX;

    public EnemyType _type;

    public Transform WeightCenter;//怪物重心
    public Transform HeadShootPoint;//爆头特效固定位置
    public Transform HeadPoint;
    public Transform FootPoint;
    public Transform WeightPart;

    protected EnemyAttackPoint _hitTargetAgent;
    #endregion
    #region 移动相关变量
    protected eightDirt currDirt;

    protected Transform startPos, prevPos, nextPos, finalPos;

    protected bool isDown;
    protected bool isFlying;

    protected float currDist;
    protected float acceleration;
    #endregion

    protected int routeIndex;

    /// <summary>
    /// Sorting-order base computed once in Init from the start point's layer. The tombstone's mask
    /// range is derived from it.
    /// </summary>
    protected int _baseOrderCount;

    /// <summary>
    /// Records how the enemy died (head shot, limb, body, blast side or burning). GetHit also
    /// passes it to the replay record on non-lethal hits.
    /// </summary>
    protected EnemyHitType _finalBehitPart;

    protected float boomPower;

    /// <summary>
    /// GetHit applies no damage while this is false. Init sets it for non-bosses and for three
    /// named boss types; other bosses only get the warning here.
    /// </summary>
    protected bool readyToWork;
    /// <summary>
    /// Set by Init and set to true again by every damage branch in GetHit.
    /// </summary>
    protected bool needMove;

    protected SetSpineSkin _setSkin;
    protected int _skinType;
    protected string _currSkinName;
    /// <summary>
    /// Reset to 0 when a Burn hit kills.
    /// </summary>
    protected float _burningTimer;
    protected bool _hasBurningChange;
    protected float _burningTime = 5f;
    protected float _burningChangeTime = 3f;

    #region gethit数值
    /// <summary>
    /// Set to true for bullet-type hits in GetHit. Nothing in this class clears it.
    /// </summary>
    protected bool _needBeHit;
    protected DamageType _hitType;
    #endregion

    protected float _attackNextInvoke;
    protected float _attackInvokeTimer;
    protected float _attackInvokeFloat;

    protected Vector2 _boomPoint;

    #region Boss相关
    //神经紊乱 is needNeedStiff
    public bool NeedStiff;

    public bool _isRaging;

    /// <summary>
    /// Cube of the angle between the terrain normal and world right, divided by 90. BaseUpdate uses
    /// it to scale gravity; see that method for worked values.
    /// </summary>
    protected float _colliderRat;

    /// <summary>
    /// Rigidbody2D gravityScale captured in Init. Every arrival path and the slope logic restore or
    /// scale from it.
    /// </summary>
    protected float _gRate;

    /// <summary>
    /// True when the terrain angle ratio cubed passes about 1.331. While set, gravity is 0,
    /// physics-bullet knockback is skipped and a dead body uses gravity 0.5.
    /// </summary>
    protected bool _highSlope;

    public bool _isBoss;//Is Boss?
    #endregion

    #region 动态碰撞相关
    /// <summary>
    /// Set by a JumpFallPoint trigger together with _jumpPower.
    /// </summary>
    protected bool _needJump;

    //associated jump
    protected List<DownFallPoint> _triggedDownFallPointList;

    /// <summary>
    /// Transform whose SpriteRenderer sets the bar sorting, and which CheckObsWhenDeath passes to
    /// the controller.
    /// </summary>
    protected Transform _headCollider;

    /// <summary>
    /// Crane platform transform currently carrying the enemy through trigger contact, or null if
    /// there is none.
    /// </summary>
    protected Transform _catchPlatform;

    /// <summary>
    /// Per-update change of the platform catch area's position, as previous minus current. A
    /// platform moving from x = 5 to x = 5.2 gives -0.2. It is zeroed when the enemy is not
    /// carried.
    /// </summary>
    protected Vector3 _platfromOffset;

    protected Vector3 _platfromStartPoint;
    #endregion

    #region 特殊出场方式
    /// <summary>
    /// True while a platform, parachute or tombstone moves the enemy. Bullet hits during that time
    /// lose their physics push.
    /// </summary>
    protected bool _isCarring;

    /// <summary>
    /// True from Init until the waited platform can catch the enemy.
    /// </summary>
    protected bool _isWaittingForCar;

    protected MovingCranePlatform _waittedCar;

    protected EnemyStartPoint _station;

    /// <summary>
    /// Catch or collision areas the enemy has left. CheckPlatFormCatch skips any platform whose
    /// catch area is listed here, so the enemy is not re-caught by a platform it has left.
    /// </summary>
    protected List<Collider2D> _ignoreTriggerCollider;

    protected Parachute _carringParachute;

    protected SpecialStartType _specialStartType;

    protected Tombstone _carringTombstone;
    #endregion

    #region 颜色艺术相关
    /// <summary>
    /// Root whose descendants' SpriteRenderers are tinted on acceleration bands. The root's own
    /// renderer is not included.
    /// </summary>
    public GameObject SpriteRoot;

    #endregion

    #region 衍生体
    protected List<EnemyBase> Derivatives;
    #endregion

    #region 失去肢体
    protected bool _shieldHasDeath;
    protected bool _headHasDeath;
    protected bool _bodyHasDeath;
    protected bool _frontArmHasDeath;
    protected bool _backArmHasDeath;
    protected bool _frontLegHasDeath;
    protected bool _backLegHasDeath;
    #endregion

    /// <summary>
    /// Chooses between the two sound sets played when entering a speed-up band.
    /// </summary>
    public bool _isMan = true;

    /// <summary>
    /// When false, every physics-bullet hit is handled as a plain bullet.
    /// </summary>
    public bool _canGetPhysicsBullet = true;

    //左右手HP
    public float _leftArmHP = 1.0f;
    public float _rightArmHP = 1.0f;

    /// <summary>
    /// Holds the normal from CheckCTerrain or MoveUp after it has been passed through
    /// Tools.V2RotateAround by 90 degrees, not the raw normal.
    /// </summary>
    protected Vector2 _checkedNormal = Vector2.up;

    /// <summary>
    /// Replaced by the JumpFallPoint's GetJumpPower when one is triggered.
    /// </summary>
    protected Vector2 _jumpPower = new Vector2(1, 1);
    #region 初始化
    //初始化方法
    public virtual void SetDerivatives(float hp)
    {

    }


    /// <summary>
    /// Must run before BaseUpdate or GetHit, because it creates the lists those methods use and
    /// fetches the controller and Spine components. Steps run in this order: registration, bars
    /// hidden, stats from EnemyData, sorting base, HP and shield, then the arrival setup. The
    /// arrival setup calls the first catch or update step at once, so the spawn position is right
    /// on the first frame.
    /// </summary>
    public virtual void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {

        _objectType = ObjectType.Enemy;
        AddObject();
        _carringParachute = null;
        // A new list per Init, so colliders ignored in a previous life do not carry over.
        _ignoreTriggerCollider = new List<Collider2D>();

        _platfromStartPoint = Vector3.zero;
        _platfromOffset = Vector3.zero;
        _catchPlatform = null;
        _skinType = typeSet;
        _animation = GetComponent<Spine.Unity.SkeletonAnimation>();
        _setSkin = GetComponent<SetSpineSkin>();
        _triggedDownFallPointList = new List<DownFallPoint>();
        _controller = GetComponent<EnemyController>();
        this.needMove = needMove;

        // Bar renderers left empty in the inspector are found from the slider: the background from
        // its parents and the front from its children. Both start with alpha 0, so the bar stays
        // invisible until the first HP change fades it in.
        if (HPSlider != null)
        {
            if (HPSliderBG == null)
            {
                HPSliderBG = HPSlider.GetComponentInParent<SpriteRenderer>();
            }
            if (HPSliderFront == null)
            {
                HPSliderFront = HPSlider.GetComponentInChildren<SpriteRenderer>();
            }
            HPSliderBG.color = new Color(HPSliderBG.color.r, HPSliderBG.color.g, HPSliderBG.color.b, 0);
            HPSliderFront.color = new Color(HPSliderFront.color.r, HPSliderFront.color.g, HPSliderFront.color.b, 0);
        }

        if (ShieldHPSlider != null)
        {
            if (ShieldHPSliderBG == null)
            {
                ShieldHPSliderBG = ShieldHPSlider.GetComponentInParent<SpriteRenderer>();
            }
            if (ShieldHPSliderFront == null)
            {
                ShieldHPSliderFront = ShieldHPSlider.GetComponentInChildren<SpriteRenderer>();
            }
            ShieldHPSliderBG.color = new Color(ShieldHPSliderBG.color.r, ShieldHPSliderBG.color.g, ShieldHPSliderBG.color.b, 0);
            ShieldHPSliderFront.color = new Color(ShieldHPSliderFront.color.r, ShieldHPSliderFront.color.g, ShieldHPSliderFront.color.b, 0);
        }

        // Registers the enemy with EnemyManager before stats are set.
        EnemyManager.Instance.Add(this);
        routeIndex = data.routeIndex;

        _needJump = false;
        _colliderRat = 1;
        // Captured before any arrival path sets gravity to 0, so the real value can be restored
        // later.
        _gRate = GetComponent<Rigidbody2D>().gravityScale;

        _type = (EnemyType)enemyData.type;
        _baseSpeed = enemyData.BaseSpeed;
        // Arm HP and max HP are scaled by the same level rate. For example, MaxHp 100 at a rate of
        // 1.5 becomes 150.
        _leftArmHP = enemyData.LeftArmHP * GameDataManager.Instance.GetLevelData(-1).LevelHPRate;
        _rightArmHP = enemyData.RightArmHP * GameDataManager.Instance.GetLevelData(-1).LevelHPRate;

        _needBeHit = false;

        // Sorting base: (baseOrderCount − 300 + (StartLayer − 1) × 100) ×
        // ENEMY_ORDER_IN_LAYER_INVOKE_COUNT. With baseOrderCount 500 and StartLayer 2, the bracket
        // is 300 before the multiply. A negative route index uses layer 1, giving baseOrderCount −
        // 300.
        if (data.routeIndex >= 0)
            _baseOrderCount = (baseOrderCount - 300 + (RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, data.routeIndex).GetComponent<EnemyStartPoint>().StartLayer - 1) * 100) * DataManager.ENEMY_ORDER_IN_LAYER_INVOKE_COUNT;
        else
            _baseOrderCount = (baseOrderCount - 300 + (1 - 1) * 100) * DataManager.ENEMY_ORDER_IN_LAYER_INVOKE_COUNT;


        // Both current and max HP start at the scaled value, and _preHP matches them, so the first
        // HpCheckChanged does not pop the bar.
        _maxHP = _hp = (float)enemyData.MaxHp * GameDataManager.Instance.GetLevelData(-1).LevelHPRate;
        _preHP = _hp;
        // A listener is added to the shield object so the shield can call back into this owner.
        if (Shied != null)
        {
            currShiedHP = ShiedHPPercent * _maxHP;
            SheildListener listener = Shied.AddComponent<SheildListener>();
            listener.SetOwner(this);
        }
        // Speed is rolled per spawn between MinSpeed and MaxSpeed.
        float speed = GetRandom(enemyData.MinSpeed, enemyData.MaxSpeed);
        _animatorSpeed = speed / _baseSpeed;
        _speed = speed;

        _damage = enemyData.Attack;

        if (!_isBoss)
        {
            readyToWork = true;
        }
        else
        {
            // These three boss types start active at once. Any other boss only triggers the UI
            // warning here and stays unable to take damage until readyToWork is set elsewhere.
            if (_type == EnemyType.SPERRY_BALL_TURRET_BOSS_LEVEL2 || _type == EnemyType.ZOMBIE_WOMAN_WAITRESS_BOSS || _type == EnemyType.BLURMAN_BOSS_LEVEL2)
            {
                readyToWork = true;
            }
            else
            {
                GameUIManager.Instance.ShowBossWarning((EnemyType)enemyData.type);
            }
        }
        // Remembers the skin chosen in the Spine asset.
        if (_animation != null)
            _currSkinName = _animation.initialSkinName;

        _attackInvokeFloat = 0.1f;
        _attackInvokeTimer = 0.0f;

        // Only non-negative route indices have a start point to query for a special arrival.
        if (routeIndex >= 0)
        {
            _station = RoutePointManager.Instance.GetPoint(RoutePointType.EnemyStartPoint, routeIndex).GetComponent<EnemyStartPoint>();
            // Station start: gravity and the box collider are turned off while the enemy waits,
            // and CheckCarCanCatched is tried at once and then on each BaseUpdate.
            if (_station.IsStation)
            {
                _specialStartType = SpecialStartType.platform;
                _isCarring = false;
                _isWaittingForCar = true;
                _waittedCar = _station.Platform;
                GetComponent<Rigidbody2D>().gravityScale = 0;
                GetComponent<BoxCollider2D>().enabled = false;
                CheckCarCanCatched();
            }
            else
            {
                // A start point that is not a SpecialEnemyStartPoint gives a normal start with no
                // carrier.
                SpecialEnemyStartPoint sp = _station as SpecialEnemyStartPoint;
                if (sp != null)
                {
                    if (sp.SpecialTpye == SpecialEnemyStartPointType.ParachuteEnemyStartPoint)
                    {
                        _specialStartType = SpecialStartType.Parachute;
                        GetComponent<Rigidbody2D>().gravityScale = 0;
                        GetComponent<BoxCollider2D>().enabled = false;
                        Vector3 pos = sp.GetRandomPos();
                        // The parachute spawns at a random point of the start area. Its mask uses
                        // the raw baseOrderCount argument, and one update step places the enemy at
                        // its catch point right away.
                        _carringParachute = PropManager.Instance.CreateProp(PropType.Parachute, pos, null, false).GetComponent<Parachute>();
                        _carringParachute.SetOwner(this);
                        _carringParachute.SetMaskLayer(baseOrderCount);
                        _isCarring = true;
                        StartParachute();
                        ParachuteUpdata();
                    }
                    else if (sp.SpecialTpye == SpecialEnemyStartPointType.TombstoneEnemyStartPoint)
                    {
                        _specialStartType = SpecialStartType.Tombstone;
                        GetComponent<Rigidbody2D>().gravityScale = 0;
                        GetComponent<BoxCollider2D>().enabled = false;
                        Vector3 pos = sp.GetRandomPos();
                        // The tombstone's mask spans _baseOrderCount to _baseOrderCount + 199 on
                        // the Unit sorting layer. ArriveTime comes from the spawn data and is set
                        // after the first update step.
                        _carringTombstone = PropManager.Instance.CreateProp(PropType.Tombstone, pos, null, false).GetComponent<Tombstone>();
                        _carringTombstone.SetOwner(this);
                        _carringTombstone.SetMaskLayer(_baseOrderCount + 199, _baseOrderCount, SortingLayer.NameToID(SortingLayers.Unit));
                        _isCarring = true;
                        StartTombstone();
                        TombstoneUpdata();
                        _carringTombstone.ArriveTime = data.ArriveTime;
                    }

                }
            }
        }
    }
    /// <summary>
    /// Position-based overload that does nothing in this class.
    /// </summary>
    public virtual void Init(Vector3 pos, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {

    }

    /// <summary>
    /// Forwards to GameUIManager's boss-warning state so derived bosses can wait on it.
    /// </summary>
    protected bool BossWarningCheck()
    {
        return GameUIManager.Instance.BossWarningCheck();
    }

    /// <summary>
    /// Copies the head sprite's sorting layer and order onto the bars, with the front one order
    /// higher so it draws over its background. It needs _headCollider to be set and to carry a
    /// SpriteRenderer.
    /// </summary>
    protected virtual void SetHPBarlayer()
    {
        if (HPSliderBG != null)
        {
            HPSliderBG.sortingOrder = _headCollider.GetComponent<SpriteRenderer>().sortingOrder;
            HPSliderBG.sortingLayerName = _headCollider.GetComponent<SpriteRenderer>().sortingLayerName;
        }
        if (HPSliderFront != null)
        {
            HPSliderFront.sortingOrder = _headCollider.GetComponent<SpriteRenderer>().sortingOrder + 1;
            HPSliderFront.sortingLayerName = _headCollider.GetComponent<SpriteRenderer>().sortingLayerName;
        }

        if (ShieldHPSliderBG != null)
        {
            ShieldHPSliderBG.sortingOrder = _headCollider.GetComponent<SpriteRenderer>().sortingOrder;
            ShieldHPSliderBG.sortingLayerName = _headCollider.GetComponent<SpriteRenderer>().sortingLayerName;
        }
        if (ShieldHPSliderFront != null)
        {
            ShieldHPSliderFront.sortingOrder = _headCollider.GetComponent<SpriteRenderer>().sortingOrder + 1;
            ShieldHPSliderFront.sortingLayerName = _headCollider.GetComponent<SpriteRenderer>().sortingLayerName;
        }

    }

    /// <summary>
    /// If the platform can take the enemy, the enemy is placed at a random catch position, parented
    /// to the catch area so it rides along, and handed to Catch. Otherwise CallTexi is called on
    /// the platform, and BaseUpdate retries on the next update.
    /// </summary>
    protected virtual void CheckCarCanCatched()
    {
        if (_waittedCar.CanCatched)
        {
            _isWaittingForCar = false;
            _isCarring = true;
            transform.position = _waittedCar.GetRandomCatchPos();
            transform.parent = _waittedCar.CatchArea.transform;
            _station.Platform.Catch(this);
        }
        else
        {
            _station.Platform.CallTexi();
        }
    }

    /// <summary>
    /// Polled by BaseUpdate while the enemy is carried. On arrival, collisions with both platform
    /// areas are ignored so the enemy is not caught again. Then it is reparented to EnemyManager,
    /// gravity and its collider are restored, and the controller is given a zero jump.
    /// </summary>
    protected virtual void CheckCarArrived()
    {
        if (_waittedCar.Arrived)
        {
            _isCarring = false;
            ChangeToMoveState();
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), _waittedCar.CatchArea);
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), _waittedCar.CollisionArea);
            if (_controller != null)
            {
                _controller.SetIgnoreCollision(_waittedCar.CollisionArea);
            }
            _ignoreTriggerCollider.Add(_waittedCar.CollisionArea);
            transform.parent = EnemyManager.Instance.transform;
            GetComponent<Rigidbody2D>().gravityScale = _gRate;
            GetComponent<BoxCollider2D>().enabled = true;
            _controller.Jump(new Vector2(0, 0));
            _waittedCar = null;
        }
    }

    protected virtual void ChangeToMoveState()
    {

    }

    protected virtual void StartParachute()
    {
    }
    protected virtual void EndParachute()
    {
    }
    /// <summary>
    /// With a controller, three cases apply. On touching the ground the enemy lands and physics is
    /// restored. If it dies mid-air, it lands and the body is freed after 0.1 s real time.
    /// Otherwise it is pinned to the parachute's catch point. Without a controller, only the death
    /// case is handled.
    /// </summary>
    protected virtual void ParachuteUpdata()
    {
        if (_controller != null)
        {
            if (_controller.OnGround(false))
            {
                EndParachute();
                _isCarring = false;
                _carringParachute.Land();
                _carringParachute = null;
                GetComponent<Rigidbody2D>().gravityScale = _gRate;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            else if (_isDeath)
            {
                _isCarring = false;
                _carringParachute.Land();
                _carringParachute = null;
                StartCoroutine(StartSetBodyFree());
                GetComponent<Rigidbody2D>().gravityScale = _gRate;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                // Re-pinning on every update keeps the enemy under the parachute while physics is
                // off.
                transform.position = _carringParachute.CatchPoint.position;
            }
        }
        else if (_isDeath)
        {
            _isCarring = false;
            _carringParachute.Land();
            _carringParachute = null;
            GetComponent<Rigidbody2D>().gravityScale = _gRate;
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    protected virtual void StartTombstone()
    {
    }
    protected virtual void EndTombstone()
    {
    }
    /// <summary>
    /// Same pattern as ParachuteUpdata, with arrival decided by the tombstone's CheckArrive. It
    /// does nothing when there is no controller.
    /// </summary>
    protected virtual void TombstoneUpdata()
    {
        if (_controller != null)
        {
            if (_carringTombstone.CheckArrive())
            {
                EndTombstone();
                _isCarring = false;
                _carringTombstone.Land();
                _carringTombstone = null;
                GetComponent<Rigidbody2D>().gravityScale = _gRate;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            else if (_isDeath)
            {
                _isCarring = false;
                _carringTombstone.Land();
                _carringTombstone = null;
                GetComponent<Rigidbody2D>().gravityScale = _gRate;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                transform.position = _carringTombstone.CatchPoint.position;
            }
        }
    }
    /// <summary>
    /// Draws a green one-unit wire sphere at the enemy's position in the Scene view.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, 1);
    }

    #endregion

    #region 外部调用

    /// <summary>
    /// Most of the work needs a controller. Arrival states are checked in priority order: waited
    /// platform, then parachute, then tombstone. Only when none is active does terrain sampling
    /// run. Bar fading, the bar hold timer and the band tint run even without a controller.
    /// </summary>
    public void BaseUpdate()
    {

        if (_controller != null)
        {
            HpCheckChanged();
            // Dying while waiting for or riding the platform drops both flags and detaches the
            // enemy at once.
            if (_waittedCar != null)
            {
                if (_isWaittingForCar)
                {
                    CheckCarCanCatched();
                }
                if (_isCarring)
                {
                    CheckCarArrived();
                }
                if (_isDeath)
                {
                    _isWaittingForCar = false;
                    _isCarring = false;
                    transform.parent = EnemyManager.Instance.transform;
                    _waittedCar = null;
                }
            }
            else if (_carringParachute != null)
            {
                // StartParachute and StartTombstone are called on every update while carried, not
                // just once, so overrides must tolerate repeats.
                StartParachute();
                ParachuteUpdata();
            }
            else if (_carringTombstone != null)
            {
                StartTombstone();
                TombstoneUpdata();
            }
            else
            {
                // The offset is the previous minus the current catch-area position, then the
                // current position becomes the new reference.
                if (_catchPlatform != null)
                {
                    _platfromOffset = _platfromStartPoint - _catchPlatform.GetComponent<MovingCranePlatform>().CatchArea.transform.position;
                    _platfromStartPoint = _catchPlatform.GetComponent<MovingCranePlatform>().CatchArea.transform.position;
                }
                else
                {
                    _platfromOffset = Vector3.zero;
                }
                _checkedNormal = _controller.CheckCTerrain();

                // Vector2.Angle is unsigned (0–180) and the result is cubed. An upward normal
                // gives 90/90 = 1, so gravity equals _gRate. A normal tilted to the right at 45°
                // gives 0.5³ = 0.125, so gravity is 8 × _gRate. A normal at 100° gives about
                // 1.111³ ≈ 1.37, which passes 1.331, so gravity goes to 0 and _highSlope is set.
                _colliderRat = Vector2.Angle(Vector2.right, _checkedNormal) / 90;
                _colliderRat = _colliderRat * _colliderRat * _colliderRat;
                if (_colliderRat > 1.3310001f)
                {
                    _highSlope = true;
                    GetComponent<Rigidbody2D>().gravityScale = 0;
                }
                else
                {
                    _highSlope = false;
                    GetComponent<Rigidbody2D>().gravityScale = _gRate * (1.0f / _colliderRat);
                }

                _checkedNormal = Tools.V2RotateAround(_checkedNormal, 90.0f);
            }

            // A dead body's gravity overrides the slope value set above: 0.5 on a high slope, 2
            // elsewhere.
            if (_isDeath)
            {
                if (_highSlope)
                {
                    GetComponent<Rigidbody2D>().gravityScale = 0.5f;
                }
                else
                {
                    GetComponent<Rigidbody2D>().gravityScale = 2.0f;
                }
            }
            else
            {
                Rigidbody2D rb = GetComponent<Rigidbody2D>();
                // While gravity is effectively off and the enemy is not flying, horizontal drift
                // is damped. A positive speed keeps 15% per update (2 becomes 0.3). Any speed of
                // 0.01 or less, including leftward speed, is zeroed.
                if (rb.gravityScale <= 0.0001f)
                {
                    if (rb.velocity.x > 0.01f)
                    {
                        if (!isFlying)
                        {
                            rb.velocity = new Vector2(Mathf.Lerp(rb.velocity.x, 0, 0.85f), rb.velocity.y);
                        }
                    }
                    else
                    {
                        if (!isFlying)
                        {
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                    }
                }
            }
            // Once dead, the head collider is checked each update to decide when the body goes
            // free.
            if (_isDeath)
            {
                CheckObsWhenDeath();
            }
        }

        if (HPSlider != null)
        {
            ChangeHpBar();
        }

        if (ShieldHPSlider != null)
        {
            ChangeShieldHpBar();
        }

        // Must run after the bar fades so a fresh request shows for its full hold time.
        HPBarHide();

        AccBandsUpdate();
    }

    /// <summary>
    /// Sends a one-million head-shot bullet hit through GetHit as soon as the enemy is left of the
    /// player. The normal death path then runs, provided readyToWork is set.
    /// </summary>
    protected void CheckDeathWhenPlayerLeft()
    {
        if (!_isDeath)
        {
            Vector3 playerPos = GameUIManager.Instance.player.transform.position;
            if (transform.position.x < playerPos.x)
            {
                OBTETIA_Debug.LogError(name + " out of map! by CheckDeathWhenPlayerLeft");
                GetHit(EnemyPart.HEAD, 1000000, transform.position, Vector3.up, 1, DamageType.buttle);
            }
        }
    }

    /// <summary>
    /// The band rate eases toward its target at 1× deltaTime while speeding up and 2× otherwise.
    /// With no band active, the method stops after easing, leaving the colours alone. It relies on
    /// the colour lists, which OnTriggerEnter2D creates before setting either band flag.
    /// </summary>
    protected void AccBandsUpdate()
    {
        float speed = 0;
        Color targetColor;
        if (_isAccing)
        {
            _bandsSpeedRate = Mathf.Lerp(_bandsSpeedRate, _targetBandSpeedRate, Time.deltaTime * 1.0f);
            targetColor = Tools.HexToColor(_accColor);

            speed = _accSpeed;
        }
        else if (_isDeeing)
        {
            _bandsSpeedRate = Mathf.Lerp(_bandsSpeedRate, _targetBandSpeedRate, Time.deltaTime * 2.0f);
            targetColor = Tools.HexToColor(_deeColor);

            speed = _deeSpeed;
        }
        else
        {
            _bandsSpeedRate = Mathf.Lerp(_bandsSpeedRate, _targetBandSpeedRate, Time.deltaTime * 2.0f);

            return;
        }

        // The step is the first renderer's start colour minus the tint, times speed and deltaTime.
        // All renderers take the first renderer's resulting colour, not their own.
        Color addtion = (_allACCStartColor[0] - targetColor) * speed * Time.deltaTime;
        Color currColor = _allACCSpriteRenderers[0].color;
        // Only the red channel decides when a sweep ends. It turns back once red passes the start
        // red going up, or drops below the tint red going down.
        if (_isColorGo)
        {
            currColor += addtion;
            if (currColor.r > _allACCStartColor[0].r)
            {
                _isColorGo = false;
            }
        }
        else
        {
            currColor -= addtion;
            if (currColor.r < targetColor.r)
            {
                _isColorGo = true;
            }
        }

        foreach (SpriteRenderer itor in _allACCSpriteRenderers)
        {
            itor.color = currColor;
        }
    }

    /// <summary>
    /// Detaches from the carrying platform permanently. Collisions with both of its areas are
    /// ignored, its catch area is added to the ignore list, and the enemy is parented back to
    /// EnemyManager.
    /// </summary>
    protected void CheckLeavePlatform()
    {
        if (_catchPlatform != null)
        {
            MovingCranePlatform p = _catchPlatform.GetComponent<MovingCranePlatform>();
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), p.CatchArea);
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), p.CollisionArea);
            if (_controller != null)
            {
                _controller.SetIgnoreCollision(p.CollisionArea);
            }
            _ignoreTriggerCollider.Add(p.CatchArea);
            _platfromStartPoint = Vector3.zero;
            _platfromOffset = Vector3.zero;
            transform.parent = EnemyManager.Instance.transform;
            _catchPlatform = null;
        }
    }

    /// <summary>
    /// Takes a normal from outside instead of sampling terrain. Gravity is always set to 0 and
    /// _highSlope cleared, so a living enemy's horizontal drift is damped here even while flying.
    /// </summary>
    public void MoveUp(CheckObsValue value)
    {
        _checkedNormal = value.Normal;

        _colliderRat = Vector2.Angle(Vector2.right, _checkedNormal) / 90;
        _highSlope = false;
        GetComponent<Rigidbody2D>().gravityScale = 0;
        _checkedNormal = Tools.V2RotateAround(_checkedNormal, 90.0f);

        if (_isDeath)
        {
            GetComponent<Rigidbody2D>().gravityScale = 0.5f;
        }
        else
        {
            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            if (rb.gravityScale <= 0.0001f)
            {
                if (rb.velocity.x > 0.01f)
                {
                    rb.velocity = new Vector2(Mathf.Lerp(rb.velocity.x, 0, 0.85f), rb.velocity.y);
                }
                else
                {
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
            }
        }
    }

    public virtual void ProductDerivatives(DerivativesType type)
    {
    }

    /// <summary>
    /// The replay stores HP as a fraction of max. For example, 0.4 × 150 restores 60 HP.
    /// </summary>
    public void SetHpByReplay(float hp)
    {
        _hp = hp * _maxHP;
    }
    /// <summary>
    /// Same fraction rule as SetHpByReplay, with the shield's full size being _maxHP ×
    /// ShiedHPPercent.
    /// </summary>
    public void SetSheildByReplay(float hp)
    {
        currShiedHP = hp * (_maxHP * ShiedHPPercent);
    }

    /// <summary>
    /// Returns -1 if already dead (after logging), 1 if this hit left the enemy dead, and 0
    /// otherwise. Before readyToWork is set, nothing is applied and the current death state is
    /// returned. Bullets and survivor bullets go through the per-part handlers; blast and burn
    /// damage change _hp directly.
    /// </summary>
    public virtual int GetHit(EnemyPart part, float damage, Vector3 pos, Vector3 dirct, float power = 1f, DamageType damageType = DamageType.buttle)
    {
        if (readyToWork)
        {
            if (!_isDeath)
            {
                GameUIManager.Instance.SetHitDamage(damage);
                if (damageType == DamageType.buttle || damageType == DamageType.physicsBullet)
                {
                    bool wasDeath = IsDeath;
                    // A derived enemy can claim a bullet hit in SpecialCheck. Only death handling
                    // then runs, and the method returns without the particles, sound or replay
                    // record.
                    if (SpecialCheck(part, damage))
                    {
                        if (_isDeath)
                        {
                            RemoveAllCollider();
                            OnDeath();
                        }
                        return (_isDeath) ? 1 : 0;
                    }
                    // Carried enemies, and enemies that refuse physics bullets, take the hit as a
                    // plain bullet, so no knockback is applied.
                    if (_canGetPhysicsBullet)
                    {
                        if (_isCarring)
                        {
                            damageType = DamageType.buttle;
                        }
                    }
                    else
                    {
                        damageType = DamageType.buttle;
                    }
                    _hitType = damageType;
                    if (damageType == DamageType.physicsBullet)
                    {
                        if (!_highSlope)
                        {
                            GetHitByPhysics(power);
                        }
                    }
                    _needBeHit = true;
                    // The number shown on the damage popup uses style 2 for head hits and style 1
                    // for all other parts.
                    if (part == EnemyPart.HEAD)
                    {
                        GameUIManager.Instance.PlayParticle("Damage", HeadShootPoint, 2, damage, false);
                    }
                    else
                    {
                        GameUIManager.Instance.PlayParticle("Damage", HeadShootPoint, 1, damage, false);
                    }
                    switch (part)
                    {
                        case EnemyPart.HEAD:
                            HeadGetHit(damage);
                            break;
                        case EnemyPart.BODY:
                            BodyGetHit(damage);
                            break;
                        case EnemyPart.LEFT_ARM:
                        case EnemyPart.LEFT_SHOULDER:
                            ArmGetHit(damage, true);
                            break;
                        case EnemyPart.RIGHT_ARM:
                        case EnemyPart.RIGHT_SHOULDER:
                            ArmGetHit(damage, false);
                            break;
                        case EnemyPart.LEFT_UPPER_LEG:
                        case EnemyPart.LEFT_LOWER_LEG:
                        case EnemyPart.LEFT_FOOT:
                            LegGetHit(damage, true);
                            break;
                        case EnemyPart.RIGHT_UPPER_LEG:
                        case EnemyPart.RIGHT_LOWER_LEG:
                        case EnemyPart.RIGHT_FOOT:
                            LegGetHit(damage, false);
                            break;
                        case EnemyPart.PELVIS:
                            BodyGetHit(damage);
                            break;
                        default:
                            OBTETIA_Debug.LogError("catch Undefined part! " + part);
                            break;
                    }
                    // IsDeath reads the _isDeath field, so these checks see the result of the part
                    // handler. Particle size 4 is used on a kill and 3 otherwise, with the hit
                    // sound 0.1 s later.
                    if (IsDeath && !wasDeath)
                    {
                        AddParticles(part, pos, dirct, 4);
                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            PlayBeHitSound(pos);
                        }, 0.1f));
                        needMove = true;
                    }
                    else if (!IsDeath && !wasDeath)
                    {
                        AddParticles(part, pos, dirct, 3);
                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            PlayBeHitSound(pos);
                        }, 0.1f));
                        needMove = true;
                    }
                }
                else if (damageType == DamageType.SuvivorButtle)
                {
                    bool wasDeath = IsDeath;
                    switch (part)
                    {
                        case EnemyPart.HEAD:
                            HeadGetHit(damage);
                            break;
                        case EnemyPart.BODY:
                            BodyGetHit(damage);
                            break;
                        case EnemyPart.LEFT_ARM:
                        case EnemyPart.LEFT_SHOULDER:
                            ArmGetHit(damage, true);
                            break;
                        case EnemyPart.RIGHT_ARM:
                        case EnemyPart.RIGHT_SHOULDER:
                            ArmGetHit(damage, false);
                            break;
                        case EnemyPart.LEFT_UPPER_LEG:
                        case EnemyPart.LEFT_LOWER_LEG:
                        case EnemyPart.LEFT_FOOT:
                            LegGetHit(damage, true);
                            break;
                        case EnemyPart.RIGHT_UPPER_LEG:
                        case EnemyPart.RIGHT_LOWER_LEG:
                        case EnemyPart.RIGHT_FOOT:
                            LegGetHit(damage, false);
                            break;
                        case EnemyPart.PELVIS:
                            BodyGetHit(damage);
                            break;
                        default:
                            OBTETIA_Debug.LogError("catch Undefined part!" + part);
                            break;
                    }
                    if (IsDeath && !wasDeath)
                    {
                        AddParticles(part, pos, dirct, 2);
                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            PlayBeHitSound(pos);
                        }, 0.1f));
                        needMove = true;
                    }
                    else if (!IsDeath && !wasDeath)
                    {
                        AddParticles(part, pos, dirct, 1);
                        StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
                        {
                            PlayBeHitSound(pos);
                        }, 0.1f));
                        needMove = true;
                    }
                }
                else if (damageType == DamageType.boom)
                {
                    // Bosses lose a fixed share of max HP regardless of damage: 7.5% for the two
                    // titan steps and 15% for the rest. With _maxHP 1000 that is 75 or 150 per
                    // blast.
                    if (_isBoss)
                    {
                        if (_type == EnemyType.NAZI_TITAN_ZOMBIE_STEP1 || _type == EnemyType.NAZI_TITAN_ZOMBIE_STEP2)
                        {
                            _hp -= _maxHP * 0.075f;
                        }
                        else
                        {
                            _hp -= _maxHP * 0.15f;
                        }
                    }
                    else
                    {
                        _hp -= damage;
                    }
                    GameUIManager.Instance.PlayParticle("Damage", HeadShootPoint, 3, damage, false);
                    // BoomGetHit runs only on the killing blast, to pick the blast side.
                    if (_hp <= 0)
                    {
                        _isDeath = true;
                        BoomGetHit(pos, power);
                    }
                    needMove = true;
                }
                else if (damageType == DamageType.Burn)
                {
                    _hp -= damage;
                    if (_hp <= 0)
                    {
                        _isDeath = true;
                        _finalBehitPart = EnemyHitType.BURNING;
                        _burningTimer = 0;
                    }
                    needMove = true;
                }
            }
            else
            {
                OBTETIA_Debug.LogError(name + " has dead!");
                return -1;
            }
            // RemoveAllCollider and OnDeath run on the hit that kills. Later hits take the
            // already-dead branch, so they run once per life.
            if (_isDeath)
            {
                RemoveAllCollider();
                OnDeath();
            }
            else
            {
                // Non-lethal hits log current HP and shield fractions for replay. The shield
                // fraction divides by ShiedHPPercent × _maxHP.
                ReplayManager.Instance.EnemyDeathRecord(ID, FinalBehitPart, Tools.Vector3ToVector2(this.transform.position), false, _hp / _maxHP, currShiedHP / (ShiedHPPercent * _maxHP));
            }
        }
        return (_isDeath) ? 1 : 0;
    }

    protected virtual void PlayBeHitSound(Vector3 pos)
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieBeHit, -1), pos, false, false);
    }

    /// <summary>
    /// Called on each update while dead. When the controller reports the head collider as blocked,
    /// SetBodyFree runs after 0.1 s real time.
    /// </summary>
    public void CheckObsWhenDeath()
    {
        if (_headCollider != null)
        {
            if (_controller.CheckHeadCollider(_headCollider))
            {
                StartCoroutine(StartSetBodyFree());
            }
        }
        else
        {
            Debug.Log("ying! ");
        }
    }
    IEnumerator StartSetBodyFree()
    {
        // Uses real time, so the delay is not stretched by time scale changes.
        yield return new WaitForSecondsRealtime(0.1f);
        SetBodyFree();
    }

    public virtual void SetBodyFree()
    {

    }

    /// <summary>
    /// Unregisters the Spine bones from the SkeletonUtility when one is present. Subclasses extend
    /// this to drop their own colliders.
    /// </summary>
    public virtual void RemoveAllCollider()
    {
        if (GetComponent<Spine.Unity.SkeletonUtility>() != null)
        {
            GetComponent<Spine.Unity.SkeletonUtility>().UnregisterAllBone();
        }
    }

    #endregion

    #region 动态碰撞相关
    //触发物检测
    protected virtual void HitCheck()
    {
    }

    protected virtual void CheckFall()
    {
        // 在掉落区内判断掉落
        if (!isFlying && !_isDeath)
        {
            // Only a living enemy that is not flying is checked. Leaving the platform first
            // ensures the fall starts detached and with platform collisions ignored.
            if (_controller.OnDetachedPlatform())
            {
                CheckLeavePlatform();
                Fall();
            }
        }
    }

    protected virtual void Fall()
    {

    }

    /// <summary>
    /// Platform release is skipped during a special arrival, because the arrival code owns the
    /// parent then.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!_isWaittingForCar && !_isCarring)
        {
            ReleaseCheckPlatFormCatch(collision);
        }
        // Leaving a band restores rate 1, clears both band flags, points the pulse back toward the
        // start and snaps every renderer to its own saved colour.
        if (collision.GetComponent<AccelerationBandsListener>() != null)
        {
            _targetBandSpeedRate = 1;
            _isAccing = false;
            _isDeeing = false;
            _isColorGo = true;
            for (int i = 0; i < _allACCSpriteRenderers.Count; i++)
            {
                _allACCSpriteRenderers[i].color = _allACCStartColor[i];
            }
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
    }

    /// <summary>
    /// Platform catching is skipped while waiting for or riding the station platform. TriggerCheck
    /// runs for every trigger.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (!_isWaittingForCar && !_isCarring)
        {
            CheckPlatFormCatch(collision);
        }
        if (collision.GetComponent<AccelerationBandsListener>() != null)
        {
            // The colour lists are built lazily on the first band, from SpriteRoot's current
            // colours.
            if (_allACCSpriteRenderers == null)
            {
                InitColorSys();
            }
            _targetBandSpeedRate = collision.GetComponent<AccelerationBandsListener>().GetOwner().SpeedRate;
            // A rate above 1 speeds the enemy up, with a spawn sound (man sounds pick one of two
            // at 50% each). A rate of 1 or below counts as a slow-down and plays the freeze sound.
            if (_targetBandSpeedRate > 1)
            {
                if (_isMan)
                {
                    MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombiesSpawn, (UnityEngine.Random.Range(0f, 1f) > 0.5f ? 2 : 4)), transform.position, false, false);
                }
                else
                {
                    MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieWomanSpawn), transform.position, false, false);
                }
                _isAccing = true;
            }
            else
            {
                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.Freeze), transform.position, false, false);
                _isDeeing = true;
            }
        }
        TriggerCheck(collision);
    }

    /// <summary>
    /// Parents the enemy to a platform's catch area on entering it. It resets the offset reference
    /// to the area's current position, so the first BaseUpdate offset is zero.
    /// </summary>
    public virtual void CheckPlatFormCatch(Collider2D collision)
    {
        MovingCranePlatform p = null;
        if (collision.GetComponent<MovingCranePlatformListener>() == null)
        {
            return;
        }
        p = collision.GetComponent<MovingCranePlatformListener>().GetOwner();
        if (p.transform != _catchPlatform)
        {
            // A platform already left is never caught again, because its catch area stays in the
            // ignore list until the next Init.
            if (!_ignoreTriggerCollider.Contains(p.CatchArea))
            {
                transform.parent = p.CatchArea.transform;
                _platfromStartPoint = p.CatchArea.transform.position;
                _platfromOffset = Vector3.zero;
                _catchPlatform = p.transform;
            }
        }
    }

    protected virtual void CheckLandWhenCatch()
    {

    }

    /// <summary>
    /// Releases only the platform that currently carries the enemy. Exits from other platforms'
    /// triggers are ignored.
    /// </summary>
    public virtual void ReleaseCheckPlatFormCatch(Collider2D collision)
    {
        MovingCranePlatform p = null;
        if (collision.GetComponent<MovingCranePlatformListener>() == null)
        {
            return;
        }
        p = collision.GetComponent<MovingCranePlatformListener>().GetOwner();
        if (p.transform == _catchPlatform)
        {

            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), p.CatchArea);
            Physics2D.IgnoreCollision(GetComponent<Collider2D>(), p.CollisionArea);
            if (_controller != null)
            {
                _controller.SetIgnoreCollision(p.CollisionArea);
            }
            _ignoreTriggerCollider.Add(p.CatchArea);
            _platfromStartPoint = Vector3.zero;
            _platfromOffset = Vector3.zero;
            transform.parent = EnemyManager.Instance.transform;
            _catchPlatform = null;
        }
    }

    public virtual void TriggerCheck(Collider2D collision)
    {
        //路径点
        if (collision.GetComponent<RoutePointBase>() != null)
        {
            // JumpFallPoint always arms a jump. A DownFallPoint is rolled at most once per enemy
            // life; re-entering it later is ignored even when the first roll did not trigger
            // OnDown.
            switch (collision.GetComponent<RoutePointBase>().Type)
            {
                case RoutePointType.JumpFallPoint:
                    _needJump = true;
                    _jumpPower = collision.GetComponent<JumpFallPoint>().GetJumpPower();
                    break;
                case RoutePointType.DownFallPoint:
                    DownFallPoint dfp = collision.GetComponent<DownFallPoint>();
                    if (!_triggedDownFallPointList.Contains(dfp))
                    {
                        _triggedDownFallPointList.Add(dfp);
                        if (GetRandom(0, 1) <= dfp.Probability)//如果概率低于probability,这个区域将失效
                        {
                            OnDown();
                        }
                    }
                    break;
            }
        }
    }

    protected virtual void OnDown()
    {

    }

    public virtual void OnDeath()
    {
    }


    /// <summary>
    /// Shield damage is logged for replay straight away and re-shows the bars. The break effect
    /// starts once shield HP reaches zero or below.
    /// </summary>
    public virtual void ShieldGetHit(float damage)
    {
        currShiedHP -= damage;
        ReplayManager.Instance.EnemyDeathRecord(ID, FinalBehitPart, Tools.Vector3ToVector2(this.transform.position), false, _hp / _maxHP, currShiedHP / (ShiedHPPercent * _maxHP));

        _hpBarNeedShow = true;
        _hpBarHoldTimer = 0;
        if (currShiedHP <= 0)
        {
            ShieldPhysics();
        }
    }

    protected virtual void ShieldPhysics()
    {
        StartShiedDisAppear();
    }

    protected void StartShiedDisAppear()
    {
        StartCoroutine(ShiedDisAppear());
    }

    /// <summary>
    /// Leaves a falling copy of the shield behind and hides the real one. The copy goes on layer 20
    /// with its first Collider2D disabled and its second enabled, so the shield object needs at
    /// least two. It gets a Rigidbody2D using DataManager.GScale.
    /// </summary>
    IEnumerator ShiedDisAppear()
    {
        GameObject go = GameObject.Instantiate(Shied);
        Vector3 scale = Shied.transform.lossyScale;
        go.SetActive(true);
        go.transform.parent = EnemyManager.Instance.transform;
        go.transform.localScale = scale;
        go.transform.position = Shied.transform.position;
        go.layer = 20;
        go.GetComponents<Collider2D>()[0].enabled = false;
        go.GetComponents<Collider2D>()[1].enabled = true;
        go.AddComponent<Rigidbody2D>().gravityScale = DataManager.GScale;
        Shied.SetActive(false);
        // After 2 s the copy fades. Alpha drops by deltaTime / 1 s per step; at 60 fps that is
        // about 0.0167 per step, roughly 60 steps, after which the copy is destroyed.
        yield return new WaitForSeconds(2);
        Color color = go.GetComponent<SpriteRenderer>().color;
        float totalTime = 1.0f;

        go.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a);
        float invoke = 1.0f / (totalTime / (Time.deltaTime));
        while (color.a > 0)
        {
            go.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, color.a);
            yield return new WaitForSeconds(Time.deltaTime);
            color -= new Color(0, 0, 0, invoke);
        }
        go.SetActive(false);
        Destroy(go);
    }

    protected virtual void CheckLand()
    {
    }

    /// <summary>
    /// Removes the controller and Rigidbody2D and disables the collider so the body no longer moves
    /// or collides. Unity destroys components at the end of the frame.
    /// </summary>
    protected void RelieveSelf()
    {
        Destroy(_controller);
        Destroy(GetComponent<Rigidbody2D>());
        if (GetComponent<Collider2D>() != null)
        {
            GetComponent<Collider2D>().enabled = false;
        }
    }
    /// <summary>
    /// Picks the blast side from where the blast hits relative to WeightCenter, combined with
    /// facing. For a blast right of centre, a flipped skeleton gives BOOMRIGHT and an unflipped one
    /// gives BOOMLEFT; a blast on the left reverses this. Without Spine, facing counts as unflipped
    /// when the rounded X scale equals the rounded startScaleX, for example 1 versus 1.
    /// </summary>
    public virtual void BoomGetHit(Vector3 pos, float power)
    {
        boomPower = power;
        _boomPoint = pos;
        //爆到肚子
        if (pos.x > WeightCenter.transform.position.x)
        {
            if (_animation != null)
            {
                if (_animation.skeleton.flipX)
                {
                    _finalBehitPart = EnemyHitType.BOOMRIGHT;
                }
                else
                {
                    _finalBehitPart = EnemyHitType.BOOMLEFT;
                }
            }
            else
            {
                if (Mathf.RoundToInt(transform.localScale.x) == Mathf.RoundToInt(startScaleX))
                {
                    _finalBehitPart = EnemyHitType.BOOMRIGHT;
                }
                else
                {
                    _finalBehitPart = EnemyHitType.BOOMLEFT;
                }
            }
        }
        else
        {
            if (_animation != null)
            {
                if (_animation.skeleton.flipX)
                {
                    _finalBehitPart = EnemyHitType.BOOMLEFT;
                }
                else
                {
                    _finalBehitPart = EnemyHitType.BOOMRIGHT;
                }
            }
            else
            {
                if (Mathf.RoundToInt(transform.localScale.x) == Mathf.RoundToInt(startScaleX))
                {
                    _finalBehitPart = EnemyHitType.BOOMLEFT;
                }
                else
                {
                    _finalBehitPart = EnemyHitType.BOOMRIGHT;
                }
            }
        }
    }

    /// <summary>
    /// Head hits take the full damage. A kill shows the head-shot effect at HeadShootPoint and
    /// marks the final part.
    /// </summary>
    public virtual void HeadGetHit(float damage)
    {
        _hp -= damage;
        if (_hp <= 0)
        {
            _isDeath = true;
            GameUIManager.Instance.PlayParticle("HeadShoot", HeadShootPoint, 0, 0, false);
            _finalBehitPart = EnemyHitType.HEADSHOOT;
        }
    }

    /// <summary>
    /// HP loss is the damage times _ArmHitRate. The isLeft flag is not read in this class.
    /// </summary>
    public virtual void ArmGetHit(float damage, bool isLeft)
    {
        _hp -= damage * _ArmHitRate;
        if (_hp <= 0)
        {
            _isDeath = true;
            _finalBehitPart = EnemyHitType.ARMSHOOT;
        }
    }

    public virtual void LegGetHit(float damage, bool isLeft)
    {
        _hp -= damage * _LegHitRate;
        if (_hp <= 0)
        {
            _isDeath = true;
            _finalBehitPart = EnemyHitType.LEGSHOOT;
        }
    }

    /// <summary>
    /// PELVIS hits reach this handler too, through GetHit.
    /// </summary>
    public virtual void BodyGetHit(float damage)
    {
        _hp -= damage * _bodyHitRate;
        if (_hp <= 0)
        {
            _isDeath = true;
            _finalBehitPart = EnemyHitType.BODYSHOOT;
        }
    }

    /// <summary>
    /// Keeps _hp within 0 to _maxHP.
    /// </summary>
    protected void HPRevise()
    {
        _hp = Mathf.Clamp(_hp, 0, _maxHP);
    }

    /// <summary>
    /// Returning true makes GetHit skip all normal bullet handling. It returns false in this class.
    /// </summary>
    protected virtual bool SpecialCheck(EnemyPart part, float damage)
    {
        return false;
    }

    public virtual void GetHitByPhysics(float power)
    {

    }

    #endregion

    #region 血条相关

    /// <summary>
    /// When dead, the whole shield bar is hidden. Otherwise its alpha moves toward shown or hidden
    /// by the shared speeds, and its width is the remaining shield share. ShieldDeath runs on every
    /// update in which shield HP is at or below zero, not just once.
    /// </summary>
    protected void ChangeShieldHpBar()
    {
        if (_isDeath)
        {
            ShieldHPSlider.parent.gameObject.SetActive(false);
        }
        else
        {
            float addtion = 0;
            float target = ShieldHPSliderBG.color.a;

            if (_hpBarNeedShow)
            {
                addtion = _hpBarShowSpeed * Time.deltaTime;
            }
            else
            {
                addtion = -_hpBarHoldSpeed * Time.deltaTime;
            }
            target = Mathf.Clamp01(target + addtion);
            ShieldHPSliderBG.color = new Color(ShieldHPSliderBG.color.r, ShieldHPSliderBG.color.g, ShieldHPSliderBG.color.b, target);
            ShieldHPSliderFront.color = new Color(ShieldHPSliderFront.color.r, ShieldHPSliderFront.color.g, ShieldHPSliderFront.color.b, target);
            if (currShiedHP <= 0)
            {
                ShieldHPSlider.parent.gameObject.SetActive(false);
                currShiedHP = 0;
                ShieldDeath();
            }
            ShieldHPSlider.localScale = new Vector3((currShiedHP) / (_maxHP * ShiedHPPercent), ShieldHPSlider.localScale.y, ShieldHPSlider.localScale.z);
        }
    }

    /// <summary>
    /// Counts the hold time while a bar is requested. After 3 s the request clears, so ChangeHpBar
    /// starts fading out.
    /// </summary>
    protected void HPBarHide()
    {
        if (_hpBarNeedShow)
        {
            _hpBarHoldTimer += Time.deltaTime;
            if (_hpBarHoldTimer >= _hpBarHoldTime)
            {
                _hpBarHoldTimer = 0;
                _hpBarNeedShow = false;
            }
        }
    }
    /// <summary>
    /// Must run every update to catch HP changes made anywhere, including replay restores and
    /// blasts. BaseUpdate calls it only when a controller exists.
    /// </summary>
    protected void HpCheckChanged()
    {
        if (_preHP != _hp)
        {
            _hpBarNeedShow = true;
            _hpBarHoldTimer = 0;
        }
        _preHP = _hp;
    }

    protected virtual void ShieldDeath()
    {

    }

    /// <summary>
    /// Fades the HP bar the same way as the shield bar, then sets its width to _hp / _maxHP; for
    /// example, 15 / 30 gives 0.5. Negative HP is clamped to 0 first.
    /// </summary>
    protected void ChangeHpBar()
    {
        if (_isDeath)
        {
            HPSlider.parent.gameObject.SetActive(false);
        }
        else
        {
            float addtion = 0;
            float target = 0;
            if (HPSliderBG == null)
            {
                return;
            }
            target = HPSliderBG.color.a;

            if (_hpBarNeedShow)
            {
                addtion = _hpBarShowSpeed * Time.deltaTime;
            }
            else
            {
                addtion = -_hpBarHoldSpeed * Time.deltaTime;
            }
            target = Mathf.Clamp01(target + addtion);
            HPSliderBG.color = new Color(HPSliderBG.color.r, HPSliderBG.color.g, HPSliderBG.color.b, target);
            HPSliderFront.color = new Color(HPSliderFront.color.r, HPSliderFront.color.g, HPSliderFront.color.b, target);
            if (_hp <= 0)
            {
                _hp = 0;
            }
            HPSlider.localScale = new Vector3((_hp / _maxHP), HPSlider.localScale.y, HPSlider.localScale.z);
        }
    }

    #endregion
    /// <summary>
    /// The size selects the effect: 1 is small blood, 2 is laser blood, 3 is a rotated small spray,
    /// and 4 is the kill effect. Head hits get their own variant in each case. The offset effects
    /// are flipped when the hit lands right of WeightCenter.
    /// </summary>
    public virtual void AddParticles(EnemyPart part, Vector3 pos, Vector3 dirct, int size)
    {
        // The spray is rotated to the shot direction minus 45 degrees; a shot angle of 90 gives
        // 45.
        float angle = Tools.Angle_360(dirct) - 45;
        GameObject effect;
        if (size == 1)//small
        {
            if (part == EnemyPart.HEAD)
            {
                ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodBig, pos, transform, 4, false, -0.0001f, (pos.x - WeightCenter.position.x > 0));
            }
            else
            {
                ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.Blood, pos, transform, 4, false, -0.0001f, (pos.x - WeightCenter.position.x > 0));
            }
        }
        else if (size == 2)//laser
        {
            if (part == EnemyPart.HEAD)
            {
                ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodLaser, pos, transform, 4, false, -0.0001f, (pos.x - WeightCenter.position.x > 0));
            }
            else
            {
                ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodLaserMid, pos, transform, 4, false, -0.0001f, (pos.x - WeightCenter.position.x > 0));
            }
        }
        else if (size == 3)
        {
            if (part == EnemyPart.HEAD)
            {
                effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.BloodHeadSmall, pos, 2);
                effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            else
            {
                effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.BloodSmall, pos, 2);
                effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
        }
        else if (size == 4)
        {
            if (part == EnemyPart.HEAD)
            {
                ParticlesManager.Instance.CreateParticleAtPosOffset(ParticlesManager.BloodHeadshot, pos, transform, 4, false, -0.0001f, false);
            }
            else
            {
                effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.BloodSmall, pos, 2);
                effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
        }
    }

    /// <summary>
    /// Slots are reset to the setup pose after the skin swap so the new skin's attachments show.
    /// </summary>
    protected void SetSkinByName(string name)
    {
        _animation.skeleton.SetSkin(_animation.skeleton.data.FindSkin(name));
        _animation.skeleton.SetSlotsToSetupPose();
    }

    /// <summary>
    /// Ensures the collider's object has a ZombieController and points its owner back to this
    /// enemy.
    /// </summary>
    protected void SetCollider(Collider2D collider)
    {
        if (collider != null)
        {
            if (collider.GetComponent<ZombieController>() == null)
            {
                collider.gameObject.AddComponent<ZombieController>();
            }
            collider.GetComponent<ZombieController>().owner = this;
        }
    }

    protected void SelfDeath()
    {
        StartCoroutine(DeathInvoke());
    }
    /// <summary>
    /// Stops enemy production and sends 10000 bullet damage to every enemy. After 3 s of scaled
    /// time it reports this enemy's death to EnemyManager.
    /// </summary>
    IEnumerator DeathInvoke()
    {
        GameManager.Instance.StopProductEnemy();
        EnemyManager.Instance.SendDamageToAllEnemy(10000, DamageType.buttle);
        yield return new WaitForSeconds(3);
        EnemyManager.Instance.EnemyDeath(this, false);
    }

    //color art
    protected void InitColorSys()
    {
        // Both lists are replaced, then filled depth-first from SpriteRoot's descendants, so their
        // indices stay aligned.
        _allACCSpriteRenderers = new List<SpriteRenderer>();
        _allACCStartColor = new List<Color>();
        ColorRecursive(SpriteRoot);
    }
    /// <summary>
    /// Walks every descendant depth-first, recording each SpriteRenderer and its current colour.
    /// </summary>
    void ColorRecursive(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                _allACCSpriteRenderers.Add(child.GetComponent<SpriteRenderer>());
                _allACCStartColor.Add(child.GetComponent<SpriteRenderer>().color);
            }
            ColorRecursive(child.gameObject);
        }
    }


    /// <summary>
    /// An empty layerName falls back to the Unit sorting layer.
    /// </summary>
    public void SetLayer(int orderInLayer, GameObject parentGameObject, string layerName = "")
    {
        if (layerName == string.Empty)
        {
            layerName = SortingLayers.Unit;
        }
        this.orderInLayer = orderInLayer;
        RecursiveWithoutSave(parentGameObject, layerName);
    }

    /// <summary>
    /// Adds orderInLayer to each descendant renderer's existing sortingOrder rather than replacing
    /// it. Calling this twice with 100 takes an order of 5 to 205. The root's own renderer is left
    /// alone.
    /// </summary>
    void RecursiveWithoutSave(GameObject parentGameObject, string layerName)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<Renderer>() != null)
            {
                child.GetComponent<Renderer>().sortingLayerName = layerName;
                child.GetComponent<Renderer>().sortingOrder += orderInLayer;
            }
            RecursiveWithoutSave(child.gameObject, layerName);
        }
    }

    public void SetMaskable(GameObject parentGameObject)
    {
        SetClipMaskAble(parentGameObject);
    }

    /// <summary>
    /// Sets every descendant SpriteRenderer to show only outside sprite masks. The root itself is
    /// not changed.
    /// </summary>
    void SetClipMaskAble(GameObject parentGameObject)
    {
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<SpriteRenderer>() != null)
            {
                child.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;

            }
            SetClipMaskAble(child.gameObject);
        }
    }
}
