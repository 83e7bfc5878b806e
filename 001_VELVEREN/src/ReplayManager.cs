/*
 * Records a play session as text, one comma-separated event per line, and replays such text by
 * applying each event at its recorded game time. When recording, the public record methods stamp a
 * ReplayData with GameManager.GameTime and AddRecordItem turns it into a line, Update samples
 * touches, and WriterFile prepends a level-status line and saves. For playback, SetReplayBuffer
 * sets IsReplay and calls Init, which parses the text and applies the first two items; after
 * StartPlay, Update applies each later item once its time is reached. allRandomList holds
 * per-object-type string lists keyed by object id.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Globalization;
using OBTETIA.Util;
using AW.Protobuf;

public class ReplayManager : UnityAllScenesSingleton<ReplayManager> {
    /// <summary>
    /// Raw replay text from SetReplayBuffer; ReadFiles splits it into lines and then columns.
    /// </summary>
    private string replayBuffer;

    /// <summary>
    /// During playback, the position from the most recent TOUCH_POSITION item as parsed, exposed
    /// through MousePosition.
    /// </summary>
    private Vector2 mousePosition;


    /// <summary>
    /// During playback, the finger count from the latest TOUCH_COUNT item, reset to 0 after the
    /// last item. While recording, Update keeps it at 0 or 1 as the last seen touch state, so only
    /// changes between touching and not touching produce TOUCH_COUNT lines.
    /// </summary>
    private int touchCount;

    /// <summary>
    /// Gates all work in Update; StartPlay sets it, while Init, SetReplayBuffer and EndRecord clear
    /// it.
    /// </summary>
    private bool startPlay;

    /// <summary>
    /// Seconds accumulated while a touch is held; a position sample is written each time it reaches
    /// 0.1.
    /// </summary>
    private float touchPosTimer;

    #region 回放

    /// <summary>
    /// Parsed events in file order. CheckReplay only looks at the item at index, so lines must be
    /// in ascending time order: an item with a later time holds back every item after it.
    /// </summary>
    private List<ReplayData> replayAllItems;



    /// <summary>
    /// Position in replayAllItems of the next item to apply.
    /// </summary>
    private int index;

    /// <summary>
    /// Set once the last item has been applied; Update then stops checking items and moving the
    /// pointer.
    /// </summary>
    private bool isReplayEnd;

    private int recordTouchCount;

    /// <summary>
    /// Replay cursor object; while null, Update takes it from the player of GameUIManager once that
    /// exists.
    /// </summary>
    public GameObject ReplayPointer;

    /// <summary>
    /// Renderer of ReplayPointer, enabled only while touchCount is above 0.
    /// </summary>
    private SpriteRenderer pointer;
    #endregion

    #region 记录


    /// <summary>
    /// Recorded events as text, one line per item, each ending in a newline; read through Record
    /// and saved by WriterFile.
    /// </summary>
    private string recordAllItems;

    /// <summary>
    /// One dictionary per object type, indexed by the ObjectType value cast to int, mapping an
    /// object id to its list of values. Init creates four, so only ObjectType values 0 to 3 can be
    /// used.
    /// </summary>
    List<Dictionary<int, List<string>>> allRandomList;

    #endregion

    /// <summary>
    /// Starts playback of the given text. IsReplay is set before Init so that Init takes the replay
    /// branch and parses this buffer, and timeScale is set back to 1 so playback runs at normal
    /// speed. When IsReplayFailOnly is on and the level-status flag of GameDataManager is true,
    /// replay mode is switched off again and the scene stays as it is; otherwise the loading scene
    /// is opened. The check comes after Init because Init has already handed the first two lines of
    /// the file to GameDataManager.
    /// </summary>
    public void SetReplayBuffer(string s) {
        replayBuffer = s;

        Time.timeScale = 1f;

        startPlay = false;

        UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay = true;

        ReplayManager.Instance.Init();

        if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplayFailOnly
        && UnityAllScenesSingleton<GameDataManager>.Instance.TempLevelStatus)
        {
            GlobalManager.Instance.IsReplay = false;
            return;
        }

        GameManager.Instance.ChangeScene(SceneIndex.LoadingScene);
    }

    public Vector2 MousePosition {
        get { return mousePosition; }
    }

    public int TouchCount {
        get { return touchCount; }
    }

    public bool IsStartPlay {
        get { return startPlay; }
    }

    public string Record {
        get { return recordAllItems; }
    }

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Clears earlier items, parses replayBuffer and applies the first two items at once, before
    /// StartPlay and regardless of their time. Files from WriterFile start with the LEVEL_STATUS
    /// line followed by the GAMESTART line, so the level status and the session setup reach
    /// GameDataManager before SetReplayBuffer changes scene. The buffer must therefore hold at
    /// least two event lines.
    /// </summary>
    void ReplayInit() {
        replayAllItems = new List<ReplayData>();



        index = 0;

        ReadFiles();

        if (replayAllItems.Count > 0) {
            ReplayData firstItem = replayAllItems[index];
            index++;

            PlayReplay(firstItem);

            ReplayData secondItem = replayAllItems[index];
            index++;

            PlayReplay(secondItem);
        } else {
            OBTETIA_Debug.LogError("read replay data fault!");
        }

    }

    /// <summary>
    /// Starts a fresh recording whose first line is the GAMESTART event at time 0: group, chosen
    /// level, weapon and its four level values, random seed and the current screen size. uid keeps
    /// its default of 0.
    /// </summary>
    void RecordInit() {
        recordAllItems = string.Empty;

        //添加游戏开始
        {
            ReplayData item = new ReplayData();

            item.time = 0f;

            item.group = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.UserGroup;

            item.type = ReplayActionType.GAMESTART;

            item.level = UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel;
            item.weaponID = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon;

            //随机数种子初始化
            UnityAllScenesSingleton<GameDataManager>.Instance.SetRandomSeed(UnityAllScenesSingleton<GameDataManager>.Instance.GetRandomSeed());

            // The current seed is first passed back into SetRandomSeed, and is then read again
            // here, so the recorded seed is the one last applied.
            item.randomSeed = UnityAllScenesSingleton<GameDataManager>.Instance.GetRandomSeed();
            item.wight = Screen.width;

            item.height = Screen.height;

            // Copied entry by entry into the item's own list; ReplayDataToString writes entries 0
            // to 3, so this weapon's list needs at least four values, and any values beyond four
            // are not saved.
            List<int> weaponLevelList = UnityAllScenesSingleton<GameDataManager>.Instance.GetPlayerWeaponListByID(item.weaponID);
            for (int i = 0; i < weaponLevelList.Count; ++i) {
                item.weaponLevel.Add(weaponLevelList[i]);
            }

            AddRecordItem(item);
        }
    }

    /// <summary>
    /// Replaces allRandomList with an empty list; until Init adds the four per-type dictionaries,
    /// SetRandomList and GetRandomList have no dictionary to index.
    /// </summary>
    public void InitRandomList() {
        allRandomList = new List<Dictionary<int, List<string>>>();


    }

    /// <summary>
    /// Prepares either mode. The four dictionaries must exist before ReplayInit, because ReadFiles
    /// stores ALL_RANDOM_DATA lines into them; startPlay stays false until StartPlay is called.
    /// </summary>
    public void Init() {

        InitRandomList();
        for (int i = 0; i < 4; ++i) {
            Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
            allRandomList.Add(dic);

        }


        startPlay = false;

        isReplayEnd = false;

        if (GlobalManager.Instance.IsReplay) {
            ReplayInit();
        } else {
            RecordInit();
        }
    }

    /// <summary>
    /// Enables Update: recording begins sampling touches, and playback begins applying items by
    /// game time.
    /// </summary>
    public void StartPlay() {
        startPlay = true;
    }

    /// <summary>
    /// Applies the item at index if GameManager.GameTime has reached its time, then calls itself to
    /// catch every further item due in the same frame. Example: at GameTime 2.05 with pending items
    /// at 2.000, 2.040 and 2.100, the first two are applied this frame and the third waits. After
    /// the last item, touchCount drops to 0 so the pointer hides, and isReplayEnd stops further
    /// calls.
    /// </summary>
    void CheckReplay() {
        if (index >= replayAllItems.Count) {
            return;
        }


        ReplayData item = replayAllItems[index];
        if (GameManager.Instance.GameTime >= item.time) {
            PlayReplay(item);

            index++;

            if (index >= replayAllItems.Count) {
                touchCount = 0;

                isReplayEnd = true;
            }

            CheckReplay();
        }
    }

    void Update() {
        if (startPlay) {
            if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay) {
                //回放转态
                if (!isReplayEnd && index <= replayAllItems.Count) {
                    CheckReplay();


                    // The pointer is looked up lazily because the player may not exist yet when
                    // playback starts; in the frame it is found, it is only activated.
                    if (ReplayPointer == null) {
                        if (GameUIManager.Instance != null
                        && GameUIManager.Instance.player != null) {
                            ReplayPointer = GameUIManager.Instance.player.ReplayPointer;
                            ReplayPointer.SetActive(true);
                            pointer = ReplayPointer.GetComponent<SpriteRenderer>();
                        }

                    } else {
                        if (touchCount > 0) {
                            pointer.enabled = true;
                        } else {
                            pointer.enabled = false;
                        }

                        // InputHelper.MousePos01 is scaled by the current screen size, e.g. (0.5,
                        // 0.25) on a 1920 by 1080 screen gives (960, 270) in pixels; the z of 10
                        // is the distance in front of Camera.main at which ScreenToWorldPoint
                        // places the pointer.
                        Vector2 pos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                        ReplayPointer.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 10));
                    }
                }
            } else {
                //记录状态-鼠标轨迹
                if (touchCount > 0) {
                    // Example: with frames of 0.03 s the timer reads 0.03, 0.06, 0.09 and 0.12, so
                    // the fourth frame writes a sample and the timer restarts at 0, dropping the
                    // 0.02 overshoot.
                    touchPosTimer += Time.deltaTime;
                    if (touchPosTimer >= 0.1f) {
                        touchPosTimer = 0f;
                        SetTouchPostion(InputHelper.MousePos01);
                    }
                }

                //记录状态-触摸
                if (touchCount > 0) {
                    // A release writes TOUCH_COUNT 0 plus the position at release, and a press
                    // writes TOUCH_COUNT 1 plus the press position. Any number of fingers is
                    // recorded as 1, and the local touchCount remembers the state for the next
                    // frame.
                    if (InputHelper.touchCount == 0) {
                        touchCount = 0;
                        this.SetTouchCount(0);
                        this.SetTouchPostion(InputHelper.MousePos01);
                    }
                } else {
                    if (InputHelper.touchCount > 0) {
                        touchCount = 1;
                        this.SetTouchCount(1);
                        this.SetTouchPostion(InputHelper.MousePos01);
                    }
                }

            }

        }
    }

    public void DrawLineStart() {
    }

    public void DrawLineEnd() {
    }

    /// <summary>
    /// Each record method below builds an item stamped with the current game time and hands it to
    /// AddRecordItem, which drops it in replay mode, so callers need not check the mode. For this
    /// one, playback finds the obstacle by id and sets its hp, skipping ids with no obstacle.
    /// </summary>
    public void ObsHpRecord(int id, float hp) {
        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.OBS_HP_CHECK;

        item.obsID = id;

        item.obsHp = hp;

        AddRecordItem(item);
    }

    /// <summary>
    /// Played back by looking the prop up by id and calling ActiveByReplay; an id with no prop is
    /// ignored.
    /// </summary>
    public void PropActiveRecord(int id) {
        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.PROP_ACTIVE;

        item.propID = id;

        AddRecordItem(item);
    }

    /// <summary>
    /// hp is written with float.ToString in the invariant culture rather than with a fixed number
    /// of decimals, and playback passes it to SetHpByReplay of the player.
    /// </summary>
    public void SetHpRecord(float hp) {
        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.HP_CHECK;

        item.hp = hp;

        AddRecordItem(item);
    }

    /// <summary>
    /// Playback looks the thrown object up by id and calls ActiveByReplay, ignoring ids with no
    /// object; the position is written with five decimals.
    /// </summary>
    public void ThrowenActiveRecord(int id, Vector2 pos) {
        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.THROWEN_ACTIVE;

        item.throwenID = id;

        item.throwenActivePos = pos;

        AddRecordItem(item);
    }


    /// <summary>
    /// Playback calls Reload on the player whenever such a line is reached.
    /// </summary>
    public void ReloadRecord() {
        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.RELOAD_TRIGGER;

        item.reloadTrigger = true;

        AddRecordItem(item);
    }

    /// <summary>
    /// The defaults record isDeath as 1 with 0 hp and 0 shield; other values are written as given.
    /// The position is written with three decimals, e.g. x 1.23456 becomes 1.235, while both hp
    /// values keep their ToString form. Playback forwards all six values to
    /// EnemyManager.SetEnemyDeath.
    /// </summary>
    public void EnemyDeathRecord(int id, EnemyHitType type, Vector2 pos, bool isDeath = true, float hp = 0, float shieldHp = 0) {
        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.ZOMBIE_DEATH;

        item.zombieID = id;

        item.zombieDeathType = type;

        item.zombieDeathPos = pos;

        item.zombieIsDeath = isDeath;

        item.zombieHp = hp;
        item.shieldHp = shieldHp;

        AddRecordItem(item);
    }

    /// <summary>
    /// Stores the position with five decimals, e.g. 0.123456 becomes 0.12346; playback copies it
    /// into MousePosition.
    /// </summary>
    public void SetTouchPostion(Vector2 toucPos) {
        recordTouchCount = touchCount;

        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.TOUCH_POSITION;

        item.touchPosition = new Vector2(toucPos.x, toucPos.y);

        AddRecordItem(item);
    }

    /// <summary>
    /// A GAME_WIN line carries only time and type; playback calls GameManager.GameWin when its time
    /// is reached.
    /// </summary>
    public void SetGameWin() {
        recordTouchCount = touchCount;

        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.GAME_WIN;

        AddRecordItem(item);
    }

    /// <summary>
    /// Stores a clone of the spawn data, whose fourteen fields AddRecordItem writes right away;
    /// playback rebuilds an ItemData from them and passes it to GameManager.ProductEnemy.
    /// </summary>
    public void SetZombieBorn(AW.Protobuf.ItemData data) {
        recordTouchCount = touchCount;

        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.ZOMBIE_BORN;

        item.enemy = data.Clone() as ItemData;

        AddRecordItem(item);
    }

    /// <summary>
    /// Registers the list for an object by type and id. A second registration for the same pair is
    /// logged with the target's name and ignored, so the first list is kept. The list itself is
    /// stored, not a copy, so later changes made by the caller show up in GetRandomList and
    /// GetRandomListString.
    /// </summary>
    public void SetRandomList(ObjectType type, int id, List<string> list, ObjectBase target) {
        if (allRandomList[(int)type].ContainsKey(id)) {
            Debug.LogError("name :" + target.name + ",type:" + type + ",id:" + id);
        } else {
            allRandomList[(int)type].Add(id, list);
        }
    }

    /// <summary>
    /// TryGetValue sets ret to null when the id is missing, which is why a new empty list is
    /// assigned before logging, so callers never get null. A list that is found is the stored
    /// instance, not a copy.
    /// </summary>
    public List<string> GetRandomList(ObjectType type, int id) {
        List<string> ret = new List<string>();
        if (!allRandomList[(int)type].TryGetValue(id, out ret)) {
            ret = new List<string>();
            Debug.LogError("get random list fault");
        }

        return ret;
    }

    /// <summary>
    /// The parameter hides the field of the same name, so this only records an item; Update sets
    /// the field itself.
    /// </summary>
    public void SetTouchCount(int touchCount) {
        recordTouchCount = touchCount;

        ReplayData item = new ReplayData();

        item.time = GameManager.Instance.GameTime;

        item.type = ReplayActionType.TOUCH_COUNT;

        item.touchCount = touchCount;

        AddRecordItem(item);
    }

    /// <summary>
    /// Recording only: in replay mode items are discarded. Each item becomes one line, so the text
    /// grows by one line per event for the whole session.
    /// </summary>
    public void AddRecordItem(ReplayData item) {
        if (!GlobalManager.Instance.IsReplay) {
            string text = ReplayDataToString(item);

            recordAllItems += text;

            recordAllItems += "\n";
        }
    }

    /// <summary>
    /// Builds the line that WriterFile puts before all recorded items: time 0, the LEVEL_STATUS
    /// type number and the status number, separated by commas. Being first in the file, it is the
    /// first item ReplayInit applies.
    /// </summary>
    public string GetLastRecordString(LevelStatus levelStatus) {
        string text = string.Empty;

        text += 0f;
        text += ",";
        text += (int)ReplayActionType.LEVEL_STATUS;
        text += ",";
        text += (int)levelStatus;
        text += "\n";

        return text;
    }

    /// <summary>
    /// Builds one ALL_RANDOM_DATA line per registered object: time 0, the ALL_RANDOM_DATA type
    /// number, the dictionary index as the object type, the id, then each stored value. ReadFiles
    /// reads these back from column 4 onward into allRandomList. The values are strings, which
    /// ignore the N5 format, so each is written exactly as stored.
    /// </summary>
    public string GetRandomListString() {
        string text = string.Empty;

        for (int i = 0; i < allRandomList.Count; ++i) {
            foreach (var pair in allRandomList[i]) {
                Dictionary<int, List<string>> innerDic = allRandomList[i];

                text += 0f;//time

                text += ",";
                text += (int)ReplayActionType.ALL_RANDOM_DATA;//type


                text += ",";
                text += i;//对象类型

                text += ",";
                text += pair.Key;//对象id

                List<string> innerList = pair.Value;
                if (innerList != null) {
                    for (int j = 0; j < innerList.Count; ++j) {
                        text += ",";
                        text += string.Format("{0:N5}", innerList[j]);
                    }
                }


                text += "\n";
            }
        }

        return text;
    }

    /// <summary>
    /// Turns an item into one line: time with three decimals in the invariant culture, the type
    /// number, then the fields of that type in the exact column order ReadFiles parses. Example: a
    /// TOUCH_POSITION item at 12.3456 s at (0.5, 0.25) becomes 12.346,T,0.50000,0.25000, with T the
    /// type number. Types without a case, such as GAME_WIN, get only time and type.
    /// </summary>
    private string ReplayDataToString(ReplayData item) {
        string text = string.Empty;

        text += string.Format(CultureInfo.InvariantCulture, "{0:F3}", item.time);
        text += ",";
        text += (int)item.type;

        switch (item.type) {
            case ReplayActionType.NONE:
                break;
            case ReplayActionType.TOUCH_POSITION: {
                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.touchPosition.x);

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.touchPosition.y);

                    break;
                }
            case ReplayActionType.TOUCH_COUNT: {
                    text += ",";
                    text += item.touchCount;

                    break;
                }
            case ReplayActionType.GAMESTART: {
                    text += ",";
                    text += item.uid;

                    text += ",";
                    text += item.group;

                    text += ",";
                    text += item.level;


                    text += ",";
                    text += item.weaponID;


                    // Exactly four weapon level values are written, filling columns 6 to 9; a list
                    // shorter than four throws here.
                    text += ",";
                    text += item.weaponLevel[0];
                    text += ",";
                    text += item.weaponLevel[1];
                    text += ",";
                    text += item.weaponLevel[2];
                    text += ",";
                    text += item.weaponLevel[3];

                    text += ",";
                    text += item.randomSeed;

                    text += ",";
                    text += item.wight;

                    text += ",";
                    text += item.height;

                    break;
                }
            case ReplayActionType.ZOMBIE_DEATH: {
                    text += ",";
                    text += item.zombieID;

                    text += ",";
                    text += (int)item.zombieDeathType;

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F3}", item.zombieDeathPos.x);
                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F3}", item.zombieDeathPos.y);


                    text += ",";
                    text += item.zombieIsDeath ? 1 : 0;

                    text += ",";
                    text += item.zombieHp.ToString(CultureInfo.InvariantCulture);

                    text += ",";
                    text += item.shieldHp.ToString(CultureInfo.InvariantCulture);
                    break;
                }
            case ReplayActionType.RELOAD_TRIGGER: {
                    text += ",";
                    text += item.reloadTrigger ? 1 : 0;
                    break;
                }

            case ReplayActionType.PROP_ACTIVE: {
                    text += ",";
                    text += item.propID;
                    break;
                }
            case ReplayActionType.HP_CHECK: {
                    text += ",";
                    text += item.hp.ToString(CultureInfo.InvariantCulture);

                    break;
                }
            case ReplayActionType.THROWEN_ACTIVE: {
                    text += ",";
                    text += item.throwenID;

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.throwenActivePos.x);
                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.throwenActivePos.y);

                    break;
                }
            case ReplayActionType.OBS_HP_CHECK: {
                    text += ",";
                    text += item.obsID;

                    text += ",";
                    text += item.obsHp.ToString(CultureInfo.InvariantCulture);
                    break;
                }
            // Fourteen spawn fields follow, in the order ReadFiles expects in columns 2 to 15;
            // floats use five decimals.
            case ReplayActionType.ZOMBIE_BORN: {
                    text += ",";
                    text += item.enemy.routeIndex;

                    text += ",";
                    text += item.enemy.startIndex;

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.enemy.timeToNext);

                    text += ",";
                    text += item.enemy.type;

                    text += ",";
                    text += item.enemy.totalCount;

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.enemy.baseInvoke);

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.enemy.addFloat);

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.enemy.minusFloat);

                    text += ",";
                    text += item.enemy.routeID;

                    text += ",";
                    text += item.enemy.startLayer;

                    text += ",";
                    text += item.enemy.propID;

                    text += ",";
                    text += item.enemy.needWait;

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.enemy.LimitTime);

                    text += ",";
                    text += string.Format(CultureInfo.InvariantCulture, "{0:F5}", item.enemy.ArriveTime);
                    break;
                }
            default:
                break;
        }

        return text;
    }

    /// <summary>
    /// Applies one item to the game. Props, thrown objects and obstacles are looked up by id and
    /// skipped when not found, while reload, hp, spawn and win calls go straight to their managers,
    /// which must exist by the time such an item is due. GAMESTART and LEVEL_STATUS only hand
    /// values to GameDataManager, and ALL_RANDOM_DATA does nothing here because ReadFiles already
    /// stored it.
    /// </summary>
    protected void PlayReplay(ReplayData item) {
        switch (item.type) {
            case ReplayActionType.NONE:
                break;
            case ReplayActionType.TOUCH_POSITION: {
                    this.mousePosition = new Vector2(item.touchPosition.x, item.touchPosition.y);
                    break;
                }
            case ReplayActionType.TOUCH_COUNT: {
                    this.touchCount = item.touchCount;
                    break;
                }
            case ReplayActionType.GAMESTART: {

                    UnityAllScenesSingleton<GameDataManager>.Instance.SetTempSelfData(
                        item.uid,
                        item.group,
                        item.level,
                        item.weaponID,
                        item.weaponLevel,
                        item.randomSeed,
                        item.wight,
                        item.height);

                    break;
                }
            case ReplayActionType.ZOMBIE_DEATH: {
                    EnemyManager.Instance.SetEnemyDeath(item.zombieID, item.zombieDeathType, item.zombieDeathPos, item.zombieIsDeath, item.zombieHp, item.shieldHp);
                    break;
                }
            case ReplayActionType.RELOAD_TRIGGER: {
                    GameUIManager.Instance.player.Reload();
                    break;
                }
            case ReplayActionType.PROP_ACTIVE: {
                    PropBase prop = PropManager.Instance.FindPropByID(item.propID);
                    if (prop != null) {
                        prop.ActiveByReplay();
                    }
                    break;
                }
            case ReplayActionType.HP_CHECK: {
                    GameUIManager.Instance.player.SetHpByReplay(item.hp);
                    break;
                }
            case ReplayActionType.THROWEN_ACTIVE: {
                    ThrowenObj throwen = ThrowenObjManager.Instance.FindThrowenByID(item.throwenID);
                    if (throwen != null) {
                        throwen.ActiveByReplay();
                    }
                    break;
                }
            case ReplayActionType.OBS_HP_CHECK: {
                    SimpleObs obs = ObsManager.Instance.FindobsByID(item.obsID);
                    if (obs != null) {
                        obs.SetHpByReplay(item.obsHp);
                    }
                    break;
                }
            case ReplayActionType.LEVEL_STATUS: {

                    UnityAllScenesSingleton<GameDataManager>.Instance.SetTempSelfData(item.levelStatus);

                    break;
                }
            case ReplayActionType.ZOMBIE_BORN: {
                    GameManager.Instance.ProductEnemy(item.enemy);

                    break;
                }
            case ReplayActionType.GAME_WIN: {
                    GameManager.Instance.GameWin();
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// Stops Update from sampling or applying items; it writes nothing.
    /// </summary>
    public void EndRecord() {
        startPlay = false;
    }
    /// <summary>
    /// write replay file
    /// </summary>
    public void WriterFile() {
        // The file holds the LEVEL_STATUS line, finish if GameManager.isWin and fail otherwise,
        // followed by all recorded lines starting with GAMESTART, and it replaces any earlier file
        // at DataManager.ReplayTextPath. ReplayInit relies on this order when it applies the first
        // two items.
        File.WriteAllText(DataManager.ReplayTextPath, GetLastRecordString(GameManager.Instance.isWin ? LevelStatus.LevelState_finish : LevelStatus.LevelState_fail) + recordAllItems);
    }

    /// <summary>
    /// 读取replay玩家操作文件并读取
    /// </summary>
    protected void ReadFiles() {
        // Splitting on the newline leaves an empty last element after the final line, which the
        // check below skips.
        string[] lines = replayBuffer.Split('\n');
        for (int i = 0, length = lines.Length; i < length; ++i) {
            string line = lines[i];
            if (string.IsNullOrEmpty(line)) {
                continue;
            }

            string[] itemStrings = line.Split(',');

            ReplayData item = new ReplayData();

            // Column 0 is the time and column 1 the type number; the remaining columns depend on
            // the type and must match ReplayDataToString. A line with too few columns, or with
            // text that does not parse, throws and stops the read.
            item.time = float.Parse(itemStrings[0], CultureInfo.InvariantCulture);
            item.type = (ReplayActionType)int.Parse(itemStrings[1]);

            switch (item.type) {
                case ReplayActionType.NONE:
                    break;
                case ReplayActionType.TOUCH_POSITION: {
                        item.touchPosition.x = float.Parse(itemStrings[2], CultureInfo.InvariantCulture);
                        item.touchPosition.y = float.Parse(itemStrings[3], CultureInfo.InvariantCulture);
                        break;
                    }
                case ReplayActionType.TOUCH_COUNT: {
                        item.touchCount = int.Parse(itemStrings[2]);
                        break;
                    }
                case ReplayActionType.GAMESTART: {
                        item.uid = int.Parse(itemStrings[2]);

                        item.group = int.Parse(itemStrings[3]);

                        item.level = int.Parse(itemStrings[4]);
                        item.weaponID = int.Parse(itemStrings[5]);

                        // Exactly four weapon level values are read, from columns 6 to 9.
                        item.weaponLevel.Add(int.Parse(itemStrings[6]));
                        item.weaponLevel.Add(int.Parse(itemStrings[7]));
                        item.weaponLevel.Add(int.Parse(itemStrings[8]));
                        item.weaponLevel.Add(int.Parse(itemStrings[9]));

                        item.randomSeed = int.Parse(itemStrings[10]);

                        item.wight = int.Parse(itemStrings[11]);
                        item.height = int.Parse(itemStrings[12]);


                        Debug.Log(item.weaponLevel[0] +"，" + item.weaponLevel[1] + "，" + item.weaponLevel[2] + "，" + item.weaponLevel[3]);

                        break;
                    }
                case ReplayActionType.ZOMBIE_DEATH: {
                        item.zombieID = int.Parse(itemStrings[2]);
                        item.zombieDeathType = (EnemyHitType)int.Parse(itemStrings[3]);
                        item.zombieDeathPos = new Vector2(float.Parse(itemStrings[4], CultureInfo.InvariantCulture), float.Parse(itemStrings[5], CultureInfo.InvariantCulture));
                        item.zombieIsDeath = int.Parse(itemStrings[6]) == 1 ? true : false;

                        item.zombieHp = float.Parse(itemStrings[7], CultureInfo.InvariantCulture);

                        item.shieldHp = float.Parse(itemStrings[8], CultureInfo.InvariantCulture);


                        break;
                    }
                case ReplayActionType.RELOAD_TRIGGER: {
                        item.reloadTrigger = (int.Parse(itemStrings[2]) == 1) ? true : false;
                        break;
                    }
                case ReplayActionType.PROP_ACTIVE: {
                        item.propID = int.Parse(itemStrings[2]);
                        break;
                    }
                case ReplayActionType.HP_CHECK: {
                        item.hp = float.Parse(itemStrings[2], CultureInfo.InvariantCulture);
                        break;
                    }
                case ReplayActionType.THROWEN_ACTIVE: {
                        item.throwenID = int.Parse(itemStrings[2]);

                        item.throwenActivePos = new Vector2(float.Parse(itemStrings[3], CultureInfo.InvariantCulture), float.Parse(itemStrings[4], CultureInfo.InvariantCulture));

                        break;
                    }
                case ReplayActionType.OBS_HP_CHECK: {
                        item.obsID = int.Parse(itemStrings[2]);

                        item.obsHp = float.Parse(itemStrings[3], CultureInfo.InvariantCulture);
                        break;
                    }
                case ReplayActionType.LEVEL_STATUS: {
                        item.levelStatus = (LevelStatus)int.Parse(itemStrings[2]);
                        break;
                    }
                case ReplayActionType.ZOMBIE_BORN: {
                        item.enemy = new ItemData();
                        item.enemy.routeIndex = int.Parse(itemStrings[2]);
                        item.enemy.startIndex = int.Parse(itemStrings[3]);
                        item.enemy.timeToNext = float.Parse(itemStrings[4], CultureInfo.InvariantCulture);
                        item.enemy.type = int.Parse(itemStrings[5]);
                        item.enemy.totalCount = int.Parse(itemStrings[6]);
                        item.enemy.baseInvoke = float.Parse(itemStrings[7], CultureInfo.InvariantCulture);
                        item.enemy.addFloat = float.Parse(itemStrings[8], CultureInfo.InvariantCulture);
                        item.enemy.minusFloat = float.Parse(itemStrings[9], CultureInfo.InvariantCulture);
                        item.enemy.routeID = int.Parse(itemStrings[10]);
                        item.enemy.startLayer = int.Parse(itemStrings[11]);
                        item.enemy.propID = int.Parse(itemStrings[12]);
                        item.enemy.needWait = int.Parse(itemStrings[13]);

                        item.enemy.LimitTime = float.Parse(itemStrings[14], CultureInfo.InvariantCulture);
                        item.enemy.ArriveTime = float.Parse(itemStrings[15], CultureInfo.InvariantCulture);

                        break;
                    }
                case ReplayActionType.GAME_WIN: {
                        break;
                    }
                case ReplayActionType.ALL_RANDOM_DATA: {
                        // type must be 0 to 3 to index allRandomList, and Dictionary.Add throws if
                        // the same type and id appear twice in the file.
                        int type = int.Parse(itemStrings[2]);
                        int id = int.Parse(itemStrings[3]);

                        List<string> innerList = new List<string>();

                        // Everything from column 4 on is kept as text; GetRandomList hands these
                        // strings to callers.
                        for (int j = 4; j < itemStrings.Length; ++j) {
                            innerList.Add(itemStrings[j]);
                        }

                        allRandomList[type].Add(id, innerList);



                        break;
                    }

                default:
                    break;
            }

            // Every parsed line is queued, including LEVEL_STATUS and ALL_RANDOM_DATA, so these
            // also take a turn in CheckReplay.
            replayAllItems.Add(item);

        }
    }

}
