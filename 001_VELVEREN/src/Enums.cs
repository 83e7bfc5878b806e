// 游戏的枚举. 数值由数据与代码决定:
// WeaponType = 武器ID (weaponData.json, PlayerData.ChooseWeapon); EnemyType = EnemyData.type (ZombiePrefabs[type - 1]);
// LevelEvent = 关卡数据中的事件编号 (0 为无事件); PropType = PropManager.Props 的下标; ObjectType = 随机数记录的槽位 (0..3);
// ReplayActionType / EnemyHitType 以整数写入回放文件.

public enum StateID
{
    /// <summary>
    /// GetOutputState returns this for an unmapped transition. PerformTransition then finds no
    /// state with this ID (unless one was added) and keeps the current state.
    /// </summary>
    NullStateID = 0,
    /// <summary>
    /// FSNSystem.GetState returns the first added state with a matching ID, so one machine holding
    /// two states with the same ID only ever reaches the first.
    /// </summary>
    S_BeforeStart,
    S_MainScene,
    S_LoadingScene,
    S_BeforGaming,
    S_Gaming,
    S_GameEnd,
    S_Settlement,
    S_Idle,
    S_Move,
    S_BeHit,
    S_Death,
    Z_Move,
    Z_Attack,
    Z_Death,
    Z_Idle,
    Z_BeHit,
}

/// <summary>
/// These are only keys into each state's own map. The same Transition can lead to different states
/// depending on the current one.
/// </summary>
public enum Transition
{
    S_InitComplete,
    S_StartPlay,
    S_EnterGameScene,
    S_GameSceneInitComplete,
    S_GameComplete,
    S_StartSettlement,
    S_BackToMainScene,
    S_BeHit,
    S_NeedDeath,
    S_NeedIdle,
    S_NeedMove,
    Z_NeedAttack,
    Z_NeedDeath,
    Z_NeedMove,
    Z_CantFindTarget,
    Z_BeHit,
}

public enum UIIndex
{
    MainMenu,
    LevelSelect,
    ShopMenu,
    TestMenu,
    ResourceLoadingMenu,
    QuitConfirmMenu,
}

public enum SceneIndex
{
    MainScene = 0,
    LoadingScene = 1,
    GameScene = 2,
}

public enum LevelEvent
{
    Survivor_Move_Event = 1,
    Camera_Move_Event = 2,
    Scene_Trigger_Event = 3,
}

/// <summary>
/// NoviceGuidanceManager treats NONE as no guide showing; Show goes ahead only from NONE, or to
/// re-show the current guide when its menu is hidden.
/// </summary>
public enum NoviceGuidanceState
{
    NONE = 0,
    BUY_GUN,
    LEVEL_UP,
    START_GAME,
    CHANGE_LEFT,
    FAST_SHOOT,
    TAP_PROP,
    TAP_PROP2,
}

public enum InputType
{
    Touch = 0,
    Joystick,
    JoystickAndTouch,
    TouchBar,
    TouchBarAndTouch,
    TouchAndMoveY,
    TouchAndMoveXY,
    TouchAndMoveDis,
}

public enum WeaponType
{
    Pistol45 = 1,
    Pistol45s = 2,
    Mauser = 3,
    Spas = 4,
    RocketLauncher = 5,
    GrenadeLauncher = 6,
    Flamethrower = 7,
    TommyGun = 8,
    Schmeisser = 9,
    AK47 = 10,
    MG42 = 11,
    Spas_Special_Only = 12,
    M4A1 = 13,
    Scarl = 14,
    AUG = 15,
    K98 = 16,
}

public enum WeaponSpreadType
{
    UNSPREAD,
    DEAT_TO_UP,
    UP_AND_DOWN,
}

public enum DamageType
{
    buttle,
    physicsBullet,
    SuvivorButtle,
    boom,
    Burn,
    Scratch,
}

public enum EnemyPart
{
    NONE,
    UNDEFINED,
    HEAD,
    BODY,
    PELVIS,
    LEFT_ARM,
    RIGHT_ARM,
    LEFT_SHOULDER,
    RIGHT_SHOULDER,
    LEFT_UPPER_LEG,
    RIGHT_UPPER_LEG,
    LEFT_LOWER_LEG,
    RIGHT_LOWER_LEG,
    LEFT_FOOT,
    RIGHT_FOOT,
    BALLOON,
    ROPE,
}

/// <summary>
/// Head is an alias with the same value 0 as HEADSHOOT. A stored 0 reads back equal to both, and
/// ToString may give either name, so compare values, not names.
/// </summary>
public enum EnemyHitType
{
    HEADSHOOT = 0,
    Head = HEADSHOOT,
    BODYSHOOT = 1,
    ARMSHOOT = 2,
    LEGSHOOT = 3,
    BOOMLEFT = 4,
    BOOMRIGHT = 5,
    BURNING = 6,
    Balloon = 7,
    Rope = 8,
}

/// <summary>
/// Numbering starts at 1, so FLOATER_ZOMBIE (1) picks prefab index 0 and
/// NAZI_TITAN_ZOMBIE_TIMELIMIT (13) picks index 12.
/// </summary>
public enum EnemyType
{
    FLOATER_ZOMBIE = 1,
    BODYONLY_FLOAYER_ZOMBIE = 2,
    MAN_BOSS_ZOMBIE = 3,
    TITAN_BOSS_ZOMBIE = 4,
    CRAZY_STAND_SOLDER_ZOMBIE = 5,
    SPERRY_BALL_TURRET_BOSS = 6,
    SPERRY_BALL_TURRET_BOSS_LEVEL2 = 7,
    ZOMBIE_WOMAN_WAITRESS_BOSS = 8,
    BLURMAN_BOSS = 9,
    BLURMAN_BOSS_LEVEL2 = 10,
    NAZI_TITAN_ZOMBIE_STEP1 = 11,
    NAZI_TITAN_ZOMBIE_STEP2 = 12,
    NAZI_TITAN_ZOMBIE_TIMELIMIT = 13,
}

public enum BulletType
{
    MG42,
    AK47,
    Spas,
    Mauser,
}

public enum PenetrateType
{
}

public enum HitType
{
    UNDEFINE,
    ENEMY,
    WORlD,
    PROP,
}

/// <summary>
/// ObjectBase passes this with its ID to ReplayManager as the key of a random list. A subclass that
/// never sets _objectType reports Enemy, the zero value.
/// </summary>
public enum ObjectType
{
    Enemy = 0,
}

/// <summary>
/// Each RoutePointBase subclass shown sets its own member in OnEnable, for example DownFallPoint
/// sets DownFallPoint.
/// </summary>
public enum RoutePointType
{
    EnemyStartPoint,
    EnemyAttackPoint,
    SurvivorStartPoint,
    JumpFallPoint,
    DownFallPoint,
    NGPoint,
    CameraStartPoint,
}

/// <summary>
/// Parachute sets its own member in Awake. A PropBase subclass that never assigns _type reports
/// Parachute, the zero value.
/// </summary>
public enum PropType
{
    Parachute = 0,
    Tombstone = 1,
    FallBall = 2,
    FallSign = 3,
    Ball = 4,
    TapFallBall = 5,
    OILBARREL = 6,
}

public enum ThrowenObjType
{
    Stone,
    Bomb,
    ArmClub,
    Missile,
}

public enum ThrowenMissileType
{
    Normal,
    Clustered,
    Dispersed,
    Elegant,
}

public enum SperryBallTurretBossAttackType
{
    Shoot = 0,
    FallBomb = 1,
    Missile = 2,
}

public enum SpecialStartType
{
    None = 0,
    platform,
    Parachute,
    Tombstone,
}

public enum SpecialEnemyStartPointType
{
    ParachuteEnemyStartPoint,
    TombstoneEnemyStartPoint,
}

public enum DerivativesType
{
}

public enum SurvivorType
{
    NORMAL_SURVIVOR,
    PLAYEER,
}

public enum RemovableBodyPart
{
    Head,
    FrontArm,
    FrontLeg,
    BackArm,
    BackLeg,
}

public enum eightDirt
{
    forward,
    upperForward,
    up,
    upperBack,
    back,
    bottomBack,
    down,
    bottomForward,
}

public enum dirt
{
    forward,
}

public enum NGPointIndex
{
    NGPoint0 = 0,
    NGPoint1 = 1,
    NGPoint2 = 2,
    NGPoint3 = 3,
    NGPoint4 = 4,
}

/// <summary>
/// Members after NONE count up implicitly: GAMESTART is 1, TOUCH_POSITION 2, up to ALL_RANDOM_DATA
/// 13. Inserting a member shifts every later number, and stored replays then read as other actions.
/// </summary>
public enum ReplayActionType
{
    NONE = 0,
    GAMESTART,
    TOUCH_POSITION,
    TOUCH_COUNT,
    ZOMBIE_DEATH,
    RELOAD_TRIGGER,
    PROP_ACTIVE,
    HP_CHECK,
    THROWEN_ACTIVE,
    OBS_HP_CHECK,
    ZOMBIE_BORN,
    GAME_WIN,
    LEVEL_STATUS,
    ALL_RANDOM_DATA,
}

/// <summary>
/// JavaInterface.CallJavaMethed answers only GetUUID, and returns string.Empty for any other value.
/// </summary>
public enum JavaClassName
{
    GetUUID,
}
