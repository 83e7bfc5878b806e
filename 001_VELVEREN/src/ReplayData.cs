/*
 * Holds one replay event: the game time it happens at, its action type, and fields for every kind
 * of event, of which ReplayManager writes and reads only those matching the type. The constructor
 * fills defaults so that unused fields still have a value.
 */
using System.Collections.Generic;
using UnityEngine;
using AW.Protobuf;
public class ReplayData {

    /// <summary>
    /// Game time of the event; playback applies it once GameManager.GameTime reaches this value.
    /// </summary>
    public float time;
    /// <summary>
    /// Chooses which of the fields below are serialized and acted on.
    /// </summary>
    public ReplayActionType type;

    #region 游戏开始


    public int uid;
    public int group;
    public int level;
    public int weaponID;
    public List<int> weaponLevel;
    public int randomSeed;
    public int wight;
    public int height;
    #endregion


    #region  触摸 鼠标位置
    public Vector2 touchPosition;
    #endregion

    #region 手指个数
    public int touchCount;
    #endregion

    #region 僵尸死亡
    public int zombieID;//僵尸个体ID
    public EnemyHitType zombieDeathType;
    public Vector2 zombieDeathPos;
    public bool zombieIsDeath;
    public float zombieHp;
    public float shieldHp;
    #endregion

    #region 换弹
    public bool reloadTrigger;
    #endregion

    #region 道具

    public int propID;
    #endregion

    #region hp
    public float hp;
    #endregion

    #region 投射物

    public int throwenID;
    public Vector2 throwenActivePos;

    #endregion

    #region obs
    public int obsID;
    public float obsHp;

    #endregion obs

    #region LevelStatus

    public LevelStatus levelStatus;

    #endregion

    #region Zombie

    public ItemData enemy;

    #endregion

    public ReplayData() {
        uid = 0;
        group = 0;
        level = 1;
        weaponID = 1;
        // Starts empty; GAMESTART serialization reads entries 0 to 3, so a recorded list needs at
        // least four.
        weaponLevel = new List<int>();
        randomSeed = 0;
        // Default screen size, replaced by Screen.width and Screen.height when recording and by
        // the parsed values when a GAMESTART line is read.
        wight = 1920;
        height = 1080;

        type = ReplayActionType.NONE;

        #region 鼠标位置
        touchPosition = new Vector2(0f, 0f);
        #endregion

        touchCount = 0;

        #region 僵尸死亡
        zombieID = -1;
        zombieDeathType = EnemyHitType.BODYSHOOT;
        zombieDeathPos = new Vector2(0f, 0f);
        zombieIsDeath = false;

        zombieHp = 1f;
        shieldHp = 1f;
        #endregion

        #region 换弹
        reloadTrigger = false;
        #endregion

        #region 道具
        propID = -1;

        #endregion

        hp = 1f;


        throwenID = -1;
        throwenActivePos = new Vector2(0f, 0f);

        #region obs
        obsID = -1;
        obsHp = 1f;

        #endregion

        #region Zombie
        enemy = new ItemData();
        #endregion

        #region LevelStatus

        levelStatus = LevelStatus.LevelState_start;

        #endregion

    }
}
