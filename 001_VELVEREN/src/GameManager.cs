/*
 * Runs the game's lifetime from a persistent singleton. At startup a coroutine initialises audio,
 * pools and game data one step per frame while updating the loading bar, then builds a state
 * machine and sets readyToWork so that Update starts ticking the current state. Nested state
 * classes each hold a back-reference to the manager and read and write its match counters, clocks
 * and parsed level-event lists directly. During play the gaming state spawns enemies from wave
 * data on a timer and fires survivor, camera and scene-trigger events as kill or spawn counts
 * reach thresholds. It ends the match on a win or when no survivors remain, then moves through the
 * end and settlement states.
 */
#define Record

using AW.Protobuf;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : UnityAllScenesSingleton<GameManager>
{
    private static object locker = new object();

    /// <summary>
    /// Null until InitFSM runs at the end of loading. Update is gated by readyToWork, but the
    /// public helpers below read CurrentState directly, so they must only be called after loading
    /// has finished.
    /// </summary>
    private FSNSystem fsm;

    /// <summary>
    /// Set to true every time the pre-game state is entered; nothing in this class sets it back to
    /// false.
    /// </summary>
    public bool HasReturnFormGameScene = false;

    /// <summary>
    /// Gate for Update, set by ResourceLoadEnd once InitFSM has built the state machine.
    /// </summary>
    private bool readyToWork;

    /// <summary>
    /// Kept as fields so that GameWin, ProductEnemy and the other forwarding methods can reach the
    /// gaming state directly, without going through the state machine.
    /// </summary>
    private BeforeStartState beforeStartState;
    private MainSceneState mainSceneState;
    private LoadingSceneState loadingSceneState;
    private BeforGamingState beforGamingState;
    private GamingState gamingState;
    private GameEndState gameEndState;
    private SettlementState settlementState;

    /// <summary>
    /// Written by the gaming state on a win or a loss, then read by the end state to choose how
    /// long to wait before settlement.
    /// </summary>
    public bool isWin = false;

    /// <summary>
    /// Per-match statistics that are reset on entering the pre-game state; this class only resets
    /// them and never increments them.
    /// </summary>
    public int shootCount = 0;
    public int hitCount = 0;
    public int headShotCount = 0;
    public int maxComboCount = 0;
    public bool hasBeHit = false;

    public int TotalHitEnemyCount = 0;   
    
    public float SurvivorMinHP;

    public FSNSystem FSM { get => fsm;}

    /// <summary>
    /// Match clock in scaled seconds, advanced by Time.deltaTime in the pre-game and gaming states,
    /// so slow motion also slows the spawn schedule.
    /// </summary>
    private float gameTime = 0;
    public float GameTime { get => gameTime;  }

    /// <summary>
    /// Offset that spawn deadlines are measured from: the next spawn is due when gameTime reaches
    /// gameBaseTime + productInvoke + waitTime. For example, a base of 3 with a delay of 2 and no
    /// waiting is due at 5.
    /// </summary>
    private float gameBaseTime = 0;

    public bool userFaultBefore = false;

    /// <summary>
    /// Rebuilt from level data each time the pre-game state is entered; an entry is removed from
    /// its list once it has been handled.
    /// </summary>
    private List<SurvivorMoveEvent> _survivorMoveEvent;
    private List<CameraMoveEvent> _cameraMoveEvent;
    private List<SceneTriggerEvent> _sceneTriggerEvent;

    /// <summary>
    /// Subscribers receive a fresh args object and the event; an event is removed only if a
    /// subscriber sets IsOK, otherwise it is offered again on the next frame.
    /// </summary>
    public event GameEventHandler<SceneTriggerEventArgs> SceneTriggerEventHandler;

    public delegate void GameEventHandler<TEventArgs>(TEventArgs e,SceneTriggerEvent ste) where TEventArgs : System.EventArgs;

    /// <summary>
    /// Lets the singleton base set itself up first, then applies the configured frame-rate target.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Application.targetFrameRate = DataManager.TargetFrameRate;
    }

    IEnumerator StartInit()
    {
        // Nine fixed progress steps; one more step per audio batch is added once the clip count is
        // known.
        int totalCount = 9;
        int nowCount = 0;

        // Number of audio clips loaded per frame in the batch loop below.
        int audioCount = 3;
        string timeLog = string.Empty;

        // Each step is timed with realtime seconds, which timeScale does not affect, and the
        // timings are collected in timeLog and shown on the loading screen at the end.
        float startTime = Time.realtimeSinceStartup;
        MyAudioManager.Instance.Init();
        int count = MyAudioManager.Instance.GetTotalAudioClipsCount();
        nowCount++;
        // Integer division plus one, so a partial batch still gets its own step. For example, 10
        // clips give 10/3 + 1 = 4 batches and totalCount becomes 13.
        totalCount += count / audioCount + 1;
        float endTime = Time.realtimeSinceStartup;
        timeLog += "MyAudioManager Init use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        // Yielding once per step lets the loading screen redraw between heavy initialisation
        // calls.
        yield return null;

        startTime = Time.realtimeSinceStartup;
        MyPoolManager.Instance.Init();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "MyPoolManager Init use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        GameDataManager.Instance.InitGameData();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "GameDataManager InitGameData use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        GameDataManager.Instance.InitPlayerData();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "GameDataManager InitPlayerData use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        GameDataManager.Instance.InitLevelData();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "GameDataManager InitLevelData use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        GameDataManager.Instance.InitWeaponData();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "GameDataManager InitWeaponData use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        GameDataManager.Instance.InitEnemyData();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "GameDataManager InitEnemyData use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        GameDataManager.Instance.Init();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "GameDataManager Init use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        yield return null;

        startTime = Time.realtimeSinceStartup;
        // Loads batch i of audioCount clips per frame. With 10 clips the loop runs for i = 0 to 3.
        for (int i = 0; i < count / audioCount + 1; i++)
        {
            MyAudioManager.Instance.LoadAudioClipsAt(i, audioCount);
            nowCount++;
            UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
            yield return null;
        }
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "MyAudioManager LoadAudioClipsAt use : " + (endTime - startTime) + "\n";

        startTime = Time.realtimeSinceStartup;
        // Built last so that fsm exists before readyToWork becomes true.
        InitFSM();
        nowCount++;
        endTime = Time.realtimeSinceStartup;
        timeLog += "InitFSM use : " + (endTime - startTime) + "\n";
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        UIManager.Instance.ResourceLoadingMenu.SetSliderText(timeLog);

        // From the next Update onward the BeforeStart state starts receiving DoUpdate.
        GameManager.Instance.ResourceLoadEnd();
    }
    /// <summary>
    /// Runs the same initialisation sequence in one synchronous call with a batch size of five. It
    /// does not yield or time the steps, so the loading bar cannot redraw between them.
    /// </summary>
    void InitThread()
    {
        int totalCount = 9;
        int nowCount = 0;

        int audioCount = 5;

        MyAudioManager.Instance.Init();
        int count = MyAudioManager.Instance.GetTotalAudioClipsCount();
        nowCount++;
        totalCount += count / audioCount + 1;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        MyPoolManager.Instance.Init();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameDataManager.Instance.InitGameData();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameDataManager.Instance.InitPlayerData();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameDataManager.Instance.InitLevelData();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameDataManager.Instance.InitWeaponData();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameDataManager.Instance.InitEnemyData();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameDataManager.Instance.Init();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        for (int i = 0; i < count / audioCount + 1; i++)
        {
            MyAudioManager.Instance.LoadAudioClipsAt(i, audioCount);
            nowCount++;
            UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);
        }
        nowCount++;

        InitFSM();
        nowCount++;
        UIManager.Instance.ResourceLoadingMenu.SetSliderImage(nowCount, totalCount);

        GameManager.Instance.ResourceLoadEnd();
    }

    /// <summary>
    /// Seeds Random from game data and keeps the screen awake. It shows the loading UI before
    /// starting the coroutine so that the first progress update is visible.
    /// </summary>
    private void Start()
    {
        Random.seed = GameDataManager.Instance.GetRandomSeed();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        MyAudioManager myAudioManager = MyAudioManager.Instance;

        UIManager.Instance.ChangeUI(UIIndex.ResourceLoadingMenu, true);
        StartCoroutine(StartInit());
    }

    public void ResourceLoadEnd()
    {
        readyToWork = true;
    }

    /// <summary>
    /// Transitions are registered on their source state, so the same Transition value can lead to
    /// different places. S_StartPlay goes to the loading scene both from the main scene and from
    /// each of the four in-match states, and S_BackToMainScene is accepted from those four in-match
    /// states.
    /// </summary>
    protected void InitFSM()
    {
        fsm = new FSNSystem();

        beforeStartState = new BeforeStartState(this);
        mainSceneState = new MainSceneState(this);
        loadingSceneState = new LoadingSceneState(this);
        beforGamingState = new BeforGamingState(this);
        gamingState = new GamingState(this);
        gameEndState = new GameEndState(this);
        settlementState = new SettlementState(this);

        beforeStartState.AddTransition(Transition.S_InitComplete, StateID.S_MainScene);
        mainSceneState.AddTransition(Transition.S_StartPlay, StateID.S_LoadingScene);
        loadingSceneState.AddTransition(Transition.S_EnterGameScene, StateID.S_BeforGaming);
        beforGamingState.AddTransition(Transition.S_GameSceneInitComplete, StateID.S_Gaming);
        gamingState.AddTransition(Transition.S_GameComplete, StateID.S_GameEnd);
        gameEndState.AddTransition(Transition.S_StartSettlement, StateID.S_Settlement);

        //回Main
        beforGamingState.AddTransition(Transition.S_BackToMainScene, StateID.S_MainScene);
        gamingState.AddTransition(Transition.S_BackToMainScene, StateID.S_MainScene);
        gameEndState.AddTransition(Transition.S_BackToMainScene, StateID.S_MainScene);
        settlementState.AddTransition(Transition.S_BackToMainScene, StateID.S_MainScene);

        //开始下一局
        beforGamingState.AddTransition(Transition.S_StartPlay, StateID.S_LoadingScene);
        gamingState.AddTransition(Transition.S_StartPlay, StateID.S_LoadingScene);
        gameEndState.AddTransition(Transition.S_StartPlay, StateID.S_LoadingScene);
        settlementState.AddTransition(Transition.S_StartPlay, StateID.S_LoadingScene);

        // All seven states are registered before Start; the start state and every transition
        // target must be among them.
        fsm.AddState(beforeStartState);
        fsm.AddState(mainSceneState);
        fsm.AddState(loadingSceneState);
        fsm.AddState(beforGamingState);
        fsm.AddState(gamingState);
        fsm.AddState(gameEndState);
        fsm.AddState(settlementState);

        // BeforeStart performs S_InitComplete on its first DoUpdate, so the main-scene state is
        // entered on the first frame after loading.
        fsm.Start(StateID.S_BeforeStart);
    }

    private void LateUpdate()
    {
    }
    private void Update()
    {
        // Nothing ticks until loading completes, which also keeps fsm from being dereferenced
        // while it is still null.
        if (readyToWork)
            fsm.CurrentState.DoUpdate();
    }

    /// <summary>
    /// For the loading and main scenes this performs the state transition first and then loads
    /// build index 1 or 0. For the game scene it only performs the transition and loads nothing
    /// here. Any other value does nothing.
    /// </summary>
    public void ChangeScene(SceneIndex index)
    {
        switch (index)
        {
            case SceneIndex.LoadingScene:
                fsm.PerformTransition(Transition.S_StartPlay);
                Application.LoadLevel(1);
                break;
            case SceneIndex.MainScene:
                fsm.PerformTransition(Transition.S_BackToMainScene);
                Application.LoadLevel(0);
                break;
            case SceneIndex.GameScene:
                fsm.PerformTransition(Transition.S_EnterGameScene);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Forwards to the gaming state without checking the current state, and that call itself
    /// performs S_GameComplete.
    /// </summary>
    public void GameWin()
    {
        gamingState.GameWin();
    }

    /// <summary>
    /// Spawns one item through the gaming state regardless of the current state, so it bypasses the
    /// wave timer.
    /// </summary>
    public void ProductEnemy(ItemData data)
    {
        gamingState.ProductAnEnemy(data);
    }


    /// <summary>
    /// Only acts during gameplay; this starts the level-end sequence in which the gaming state
    /// kills the remaining enemies and then wins.
    /// </summary>
    public void StopProductEnemy()
    {
        if (fsm.CurrentState.ID == StateID.S_Gaming)
        {
            gamingState.StopProductEnemy();
        }
    }
    /// <summary>
    /// Counts a death toward wave progress, but only while gameplay is the current state.
    /// </summary>
    public void EnemyDeath()
    {
        if (fsm.CurrentState.ID == StateID.S_Gaming)
        {
            gamingState.TotalDeathCountAdd();
        }
    }

    /// <summary>
    /// Prevents overlapping slow-motion coroutines; it is cleared only when Slow finishes its ramp
    /// back up.
    /// </summary>
    public bool isSlowing = false;
    public void CheckSlow()
    {
        if (fsm.CurrentState.ID == StateID.S_Gaming)
        {
            if (!isSlowing)
            {
                isSlowing = true;
                StartCoroutine(Slow());
            }
        }
    }

    /// <summary>
    /// Eases timeScale down to 0.3, holds it for two real seconds, then eases it back to 1. Each
    /// step moves 45% of the way. Going down, the scale runs 1 to 0.685, 0.512, 0.416, 0.364 and
    /// 0.335, stopping after about 0.25 s of real time because 0.335 is within 0.05 of the target.
    /// Realtime waits are used because scaled waits would stretch as timeScale drops. The ramp
    /// always starts from 1, whatever the current scale is.
    /// </summary>
    IEnumerator Slow()
    {
        float targetTimeScale = 0.3f;
        float startTimeScale = 1;
        float currTimeScale = startTimeScale;

        while (Mathf.Abs(currTimeScale - targetTimeScale) > 0.05f)
        {
            currTimeScale = Mathf.Lerp(currTimeScale, targetTimeScale, 0.45f);

            Time.timeScale = currTimeScale;
            yield return new WaitForSecondsRealtime(0.05f);
        }

        // Snaps exactly to the target, while currTimeScale keeps 0.335, which is the value the
        // ramp back up starts from.
        Time.timeScale = targetTimeScale;

        yield return new WaitForSecondsRealtime(2f);

        while (Mathf.Abs(currTimeScale - startTimeScale) > 0.05f)
        {
            currTimeScale = Mathf.Lerp(currTimeScale, startTimeScale, 0.45f);
            Time.timeScale = currTimeScale;
            yield return new WaitForSecondsRealtime(0.02f);
        }
        Time.timeScale = startTimeScale;
        isSlowing = false;
    }

    /// <summary>
    /// Only exists to move to the main-scene state on the first tick after the state machine
    /// starts.
    /// </summary>
    internal class BeforeStartState : FSMState
    {
        private GameManager target;

        public BeforeStartState(GameManager target)
        {
            stateID = StateID.S_BeforeStart;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state BeforeStartState");
        }

        public override void DoUpdate()
        {
            CheckTransition();
        }

        private void CheckTransition()
        {
            fsm.PerformTransition(Transition.S_InitComplete);
        }
        public override void DoBeforeLeaving()
        {
        }

        public override void DoDestroy()
        {
        }
    }

    /// <summary>
    /// hasSet records whether the main menu has been shown. If UIManager is missing at entry,
    /// DoUpdate keeps retrying each frame until it appears.
    /// </summary>
    internal class MainSceneState : FSMState
    {
        private GameManager target;

        private bool hasSet = false;
        public MainSceneState(GameManager target)
        {
            stateID = StateID.S_MainScene;
            this.target = target;
        }

        /// <summary>
        /// On the beginner path this marks the beginner level as done, forces level 1 and weapon 1,
        /// initialises replay, and jumps straight to loading from inside the entry callback, so the
        /// main menu is never shown.
        /// </summary>
        public override void DoBeforeEntering()
        {
            if (GameDataManager.Instance.GetNeedStartBeignnerLevel())
            {
                if (UIManager.Instance != null)
                {
                    GameDataManager.Instance.BeginnerLevelEnd();
                    GameDataManager.Instance.SetCurrChooseLevel(1);
                    hasSet = true;
                    GameDataManager.Instance.SetPlayerChooseWeapon(1);
                    GameDataManager.Instance.SetPlayerWeaponList(1);
                    ReplayManager.Instance.Init();
                    target.ChangeScene(SceneIndex.LoadingScene);
                }
            }
            else
            {
                if (UIManager.Instance != null)
                {
                    hasSet = true;
                    OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state MainSceneState");
                    UIManager.Instance.ChangeUI(UIIndex.MainMenu, true);
                }
            }
        }

        public override void DoUpdate()
        {
            if (!hasSet)
            {
                if (UIManager.Instance != null)
                {
                    hasSet = true;
                    OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state MainSceneState");
                    UIManager.Instance.ChangeUI(UIIndex.MainMenu, true);
                }
            }
        }

        public void CheckTransition()
        {

        }
        public override void DoBeforeLeaving()
        {

        }

        public override void DoDestroy()
        {
        }
    }

    /// <summary>
    /// Does nothing per frame; it is left only when something outside calls ChangeScene with
    /// GameScene, or performs another transition registered on it.
    /// </summary>
    internal class LoadingSceneState : FSMState
    {
        private GameManager target;

        public LoadingSceneState(GameManager target)
        {
            stateID = StateID.S_LoadingScene;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state LoadingSceneState");
        }

        public override void DoUpdate()
        {

        }
        public override void DoBeforeLeaving()
        {

        }

        public override void DoDestroy()
        {
        }
    }

    /// <summary>
    /// Prepares a match: it resets the statistics and clocks, starts music, and parses the level's
    /// event strings into the three event lists. It then waits for the scene managers and for the
    /// pre-start countdown.
    /// </summary>
    internal class BeforGamingState : FSMState
    {
        private GameManager target;

        public BeforGamingState(GameManager target)
        {
            stateID = StateID.S_BeforGaming;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            MyAudioManager.Instance.StopAllBGMBGA();
            target.shootCount = 0;
            target.hitCount = 0;
            target.headShotCount = 0;
            target.maxComboCount = 0;
            target.hasBeHit = false;
            target.HasReturnFormGameScene = true;

            // Both clocks restart at zero, so spawn deadlines for this match are measured from
            // state entry.
            target.gameTime = 0;
            target.gameBaseTime = 0;

            target._survivorMoveEvent = new List<SurvivorMoveEvent>();
            target._cameraMoveEvent = new List<CameraMoveEvent>();
            target._sceneTriggerEvent = new List<SceneTriggerEvent>();

            OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state BeforGamingState");

            // The BGM name is composed from the scene ID of the current level's data.
            MyAudioManager.Instance.ChangeBGM(AudioName.GameSceneBaseName + GameDataManager.Instance.GetLevelData(-1).SceneID + AudioName.GameSceneEndName);
            string bg = AudioName.BGAStartName + GameDataManager.Instance.GetLevelData(-1).Ambient;
            // The ambient track is skipped when the composed name is only the bare prefix. Rain
            // ambients also play a second layer whose name ends in _2.
            if (bg != "A_")
            {
                if (bg.Contains("Rain"))
                {
                    MyAudioManager.Instance.ChangeBGA(bg);
                    MyAudioManager.Instance.ChangeBGA2(bg + "_2");
                }
                else
                {
                    MyAudioManager.Instance.ChangeBGA(bg);
                }
            }

            // Each event string becomes a key/value dictionary, and the type entry selects which
            // list receives it. A missing key or a non-numeric value throws from the indexer or
            // from Parse, which stops the rest of the entry.
            List<string> events = GameDataManager.Instance.GetLevelData(-1).LevelEvent;
            Dictionary<string, string> eventDic;
            for (int i = 0; i < events.Count; i++)
            {
                eventDic = GameDataManager.LevelEventAnalysis(events[i]);
                switch ((LevelEvent)int.Parse(eventDic["事件类型"]))
                {
                    // The survivor index is 1-based, since it is looked up with index - 1. startAt
                    // is the total enemy death count at which the move fires.
                    case LevelEvent.Survivor_Move_Event:
                        {
                            SurvivorMoveEvent t = new SurvivorMoveEvent();
                            t.index = int.Parse(eventDic["幸存者标号"]);
                            t.startAt = int.Parse(eventDic["在第几个敌人刷新后触发"]);
                            t.wayPoint = int.Parse(eventDic["移动到的点"]);
                            target._survivorMoveEvent.Add(t);
                            break;
                        }
                    // For triggerTime, 0 fires during the pre-game state, a positive value fires
                    // once total deaths reach it, and a negative value fires once the level's
                    // spawned count reaches its absolute value.
                    case LevelEvent.Camera_Move_Event:
                        {
                            CameraMoveEvent t = new CameraMoveEvent();
                            t.moveType = int.Parse(eventDic["移动类型"]);
                            t.index = int.Parse(eventDic["跟随目标标号"]);
                            t.time = int.Parse(eventDic["持续时间"]);
                            t.triggerTime = int.Parse(eventDic["触发时机"]);
                            t.offsetX = int.Parse(eventDic["offsetX"]);
                            t.offsetY = int.Parse(eventDic["offsetY"]);
                            t.delayedTime = int.Parse(eventDic["延时时间"]);
                            target._cameraMoveEvent.Add(t);
                            break;
                        }
                    // Uses the same triggerTime convention as camera events, but this delay is
                    // parsed as a float rather than an int.
                    case LevelEvent.Scene_Trigger_Event:
                        {
                            SceneTriggerEvent t = new SceneTriggerEvent();
                            t.type = int.Parse(eventDic["事件名称"]);
                            t.value = eventDic["参数"];
                            t.value2 = eventDic["参数222"];
                            t.triggerTime = int.Parse(eventDic["触发时机"]);
                            t.delayedTime = float.Parse(eventDic["延时时间"]);
                            target._sceneTriggerEvent.Add(t);
                            break;
                        }
                    default:
                        OBTETIA.Util.OBTETIA_Debug.LogError("Undefined  LevelEvent");
                        break;
                }
            }

            for (int i = 0; i < target._cameraMoveEvent.Count; i++)
            {
                Debug.Log(target._cameraMoveEvent[i]);
            }
        }

        /// <summary>
        /// The clock advances before the manager checks, so frames spent waiting for the managers
        /// also count toward the pre-start countdown.
        /// </summary>
        public override void DoUpdate()
        {
            target.gameTime += Time.deltaTime;

            // Replay playback and the level-start record happen only once, guarded by IsStartPlay.
            if (!ReplayManager.Instance.IsStartPlay)
            {
                ReplayManager.Instance.StartPlay();
                RedRecorder.LevelInfoEvent(GameDataManager.Instance.currChooseLevel,
                    LevelStatus.LevelState_start, 0, 0, 0, 0, 0, (int)GlobalManager.Instance.f_FPS, string.Empty);
            }

            // Each manager's Init is called every frame while this state is active. If any manager
            // is missing, the rest of the frame is skipped.
            if (GameSceneManager.Instance != null) GameSceneManager.Instance.Init();
            else return;
            if (EnemyManager.Instance != null) EnemyManager.Instance.Init();
            else return;
            if (SurvivorMananger.Instance != null) SurvivorMananger.Instance.Init();
            else return;

            // With TimeBeforeStart = 3, the state moves on once gameTime reaches 3, and the base
            // becomes 3, so the first spawn is due as soon as gameplay starts. The loops below
            // still run in this same frame.
            if (target.gameTime >= GameDataManager.Instance.GetLevelData(-1).TimeBeforeStart)
            {
                target.gameBaseTime += GameDataManager.Instance.GetLevelData(-1).TimeBeforeStart;
                CheckTransition();
            }

            // Zero-time camera events pick a target by moveType: 1 is a survivor, 2 is an enemy
            // (both 1-based), and 3 is a route point indexed as given. Each is then removed, and
            // i-- keeps the loop on the element that moved into slot i.
            for (int i = 0; i < target._cameraMoveEvent.Count; i++)
            {
                CameraMoveEvent t = target._cameraMoveEvent[i];
                if (t.triggerTime == 0)
                {
                    Transform trans = null;
                    if (t.moveType == 1) //survivor
                    {
                        trans = SurvivorMananger.Instance.GetSurvivorByIndex(t.index - 1).transform;                       
                    }
                    else if (t.moveType == 2) //enemy
                    {             
                        trans = EnemyManager.Instance.GetEnemyByIndex(t.index - 1).transform;
                    }
                    else if (t.moveType == 3) // random point
                    {
                        trans = RouteManager.Instance.GetPointByIndex(0, t.index);
                    }
                    target._cameraMoveEvent.Remove(t);
                    i--;
                }
            }

            // Zero-time scene triggers are offered to subscribers every frame until one accepts by
            // setting IsOK.
            for (int i = 0; i < target._sceneTriggerEvent.Count; i++)
            {
                SceneTriggerEvent t = target._sceneTriggerEvent[i];
                if (t.triggerTime == 0)
                {
                    SceneTriggerEventArgs ea = new SceneTriggerEventArgs();
                    target.SceneTriggerEventHandler?.Invoke(ea, t);
                    if (ea.IsOK)
                    {
                        target._sceneTriggerEvent.Remove(t);
                        i--;
                    }
                }
            }
        }

        private void CheckTransition()
        {
            fsm.PerformTransition(Transition.S_GameSceneInitComplete);
        }
        public override void DoBeforeLeaving()
        {

        }

        public override void DoDestroy()
        {
        }
    }

    /// <summary>
    /// Drives a match: it spawns wave items on a timer, advances waves, fires threshold-based
    /// events, and ends the match on a win or on the loss of all survivors.
    /// </summary>
    internal class GamingState : FSMState
    {
        private GameManager target;

        /// <summary>
        /// Items of the current wave, refreshed by GetItemData whenever currWaveCount changes.
        /// </summary>
        private List<ItemData> currItemData;
        private int currWaveCount;
        private int totalWaveCount;
        /// <summary>
        /// Number of items of the current wave spawned so far; after PruductNextItem increments it,
        /// it is also the 1-based index of the item just spawned.
        /// </summary>
        private int currItemCount;
        private int totalItemCount;

        /// <summary>
        /// Denominator for the progress bar and for CheckWaveOver. It accumulates across waves that
        /// follow without waiting and is reset when a waiting wave advances.
        /// </summary>
        private int comboTotalEnemyCount;

        /// <summary>
        /// Deaths counted toward the current progress bar, from EnemyDeath and from negative-type
        /// items.
        /// </summary>
        private int totalDeathCount;
        /// <summary>
        /// Set to the finished wave's item count when the next wave follows without waiting, and to
        /// zero when a waiting wave advances.
        /// </summary>
        private int baseCount;

        /// <summary>
        /// Delay before the next spawn, taken from the timeToNext of the item just spawned.
        /// </summary>
        private float productInvoke = 0;

        //储存生产怪信息
        private List<EnemyData> enemyInfos;

        /// <summary>
        /// Set by StopProductEnemy; after that, each tick only clears the remaining enemies and
        /// then wins.
        /// </summary>
        private bool isSetLevelEnd = false;

        public GamingState(GameManager target)
        {
            stateID = StateID.S_Gaming;
            this.target = target;

            enemyInfos = new List<EnemyData>();         
        }

        /// <summary>
        /// Each match restarts at wave 1 with fresh counters and a fresh enemy type table, and the
        /// progress denominator is wave 1's item count.
        /// </summary>
        public override void DoBeforeEntering()
        {
            OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state GamingState");

            currWaveCount = 1;
            currItemCount = 0;
            productInvoke = 0;
            baseCount = 0;
            waitTime = 0;

            comboTotalEnemyCount = 0;
            totalDeathCount = 0;

            isSetLevelEnd = false;
            

            enemyInfos = GameDataManager.Instance.GetEnemyData();

            GetItemData();
            totalWaveCount = GameDataManager.Instance.GetTotalWaveCount(GameDataManager.Instance.currChooseLevel);
            totalItemCount = currItemData.Count;


            comboTotalEnemyCount = totalItemCount;
        }

        public override void DoUpdate()
        {
            target.gameTime += Time.deltaTime;

            // Sends lethal damage to all enemies every frame until none remain, then wins. The
            // survivor-loss check is not reached while this branch runs.
            if (isSetLevelEnd)//设置结束怪生产器和杀死现有怪物
            {
                if (EnemyManager.Instance.EnemyCount == 0)
                {
                    GameWin();
                }
                else
                {
                    EnemyManager.Instance.SendDamageToAllEnemy(10000f, DamageType.buttle);
                }
                return;
            }
            else
            {
                // The bar shows the remaining share: with 10 items and 4 deaths it shows 0.6. An
                // empty wave gives 0/0, which is NaN in float division.
                GameUIManager.Instance.SetGameWaveSlider(currWaveCount, (float)(comboTotalEnemyCount - totalDeathCount) / comboTotalEnemyCount);

                // In replay mode no spawns or wave advances are scheduled from wave data here.
                if (!GlobalManager.Instance.IsReplay)
                {
                    // With a base of 3, a delay of 2 and no waiting, the next item or wave check
                    // happens once gameTime reaches 5.
                    if (target.gameTime >= (productInvoke + target.gameBaseTime + waitTime))
                    {
                        if (totalItemCount + baseCount > currItemCount + baseCount)
                        {
                            PruductNextItem();
                        }
                        else
                        {
                            NextWave();
                        }
                    }
                }

                // A survivor move fires once when total deaths reach startAt, and its entry is
                // then removed.
                for (int i = 0; i < target._survivorMoveEvent.Count; i++)
                {
                    SurvivorMoveEvent t = target._survivorMoveEvent[i];
                    if (EnemyManager.Instance.TotalDeathEnemyCount >= t.startAt)
                    {
                        SurvivorBase survivor = SurvivorMananger.Instance.GetSurvivorByIndex(t.index - 1);
                        survivor.MoveTo(t.wayPoint);
                        target._survivorMoveEvent.Remove(t);
                        i--;
                    }
                }

                // Positive thresholds compare against total deaths, and negative ones compare
                // their absolute value against the level's spawned enemy count. Zero-time events
                // were already handled before gameplay began.
                for (int i = 0; i < target._cameraMoveEvent.Count; i++)
                {
                    CameraMoveEvent t = target._cameraMoveEvent[i];
                    if (t.triggerTime > 0)
                    {
                        if (EnemyManager.Instance.TotalDeathEnemyCount >= t.triggerTime)
                        {
                            Transform trans = null;
                            if (t.moveType == 1) //survivor
                            {
                                trans = SurvivorMananger.Instance.GetSurvivorByIndex(t.index - 1).transform;                         
                            }
                            else if (t.moveType == 2) //enemy
                            {
                                trans = EnemyManager.Instance.GetEnemyByIndex(t.index - 1).transform;
                            }
                            else if (t.moveType == 3) // random point
                            {
                                trans = RouteManager.Instance.GetPointByIndex(0, t.index);
                            }
                            target._cameraMoveEvent.Remove(t);
                            i--;
                        }
                    }
                    else if (t.triggerTime < 0)
                    {
                        if (EnemyManager.Instance.LevelTotalEnemyCount >= -t.triggerTime)
                        {
                            Transform trans = null;
                            if (t.moveType == 1) //survivor
                            {
                                trans = SurvivorMananger.Instance.GetSurvivorByIndex(t.index - 1).transform;
                            }
                            else if (t.moveType == 2) //enemy
                            {
                                trans = EnemyManager.Instance.GetEnemyByIndex(t.index - 1).transform;
                            }
                            else if (t.moveType == 3) // random point
                            {
                                trans = RouteManager.Instance.GetPointByIndex(0, t.index);
                            }
                            target._cameraMoveEvent.Remove(t);
                            i--;
                        }
                    }
                }

                // Scene triggers use the same thresholds but stay queued until a subscriber
                // accepts them, so once a threshold is passed they are re-offered every frame.
                for (int i = 0; i < target._sceneTriggerEvent.Count; i++)
                {
                    SceneTriggerEvent t = target._sceneTriggerEvent[i];
                    if (t.triggerTime > 0)
                    {
                        if (EnemyManager.Instance.TotalDeathEnemyCount >= t.triggerTime)
                        {
                            SceneTriggerEventArgs ea = new SceneTriggerEventArgs();
                            target.SceneTriggerEventHandler?.Invoke(ea, t);
                            if (ea.IsOK)
                            {
                                target._sceneTriggerEvent.Remove(t);
                                i--;
                            }
                        }
                    }
                    else if (t.triggerTime < 0)
                    {
                        if (EnemyManager.Instance.LevelTotalEnemyCount >= -t.triggerTime)
                        {
                            SceneTriggerEventArgs ea = new SceneTriggerEventArgs();
                            target.SceneTriggerEventHandler?.Invoke(ea, t);
                            if (ea.IsOK)
                            {
                                target._sceneTriggerEvent.Remove(t);
                                i--;
                            }
                        }
                    }
                }
            }
            // Checked every frame outside the level-end branch; losing all survivors ends the
            // match as a loss.
            CheckTransition();
        }

        /// <summary>
        /// True once counted deaths reach the denominator and no items of the current wave remain
        /// to spawn.
        /// </summary>
        public bool CheckWaveOver()
        {
            return totalDeathCount >= comboTotalEnemyCount && !(totalItemCount + baseCount > currItemCount + baseCount);
        }

        public void TotalDeathCountAdd()
        {
            totalDeathCount++;
        }


        /// <summary>
        /// Starts slow motion, removes enemy producers, and hands control to the level-end branch
        /// of DoUpdate.
        /// </summary>
        public void StopProductEnemy()
        {
            target.CheckSlow();
            EnemyManager.Instance.RemoveAllEnemyProductors();
            isSetLevelEnd = true;
        }

        /// <summary>
        /// Spawns the next item and reschedules. With timeToNext values [2, 1], the first call
        /// folds the previous delay into the base and sets the delay to 2, so the second item is
        /// due 2 seconds later.
        /// </summary>
        private void PruductNextItem()
        {
            currItemCount++;

            ItemData currItem = currItemData[currItemCount - 1];

            target.gameBaseTime += productInvoke;
            productInvoke = currItem.timeToNext;

            ProductAnEnemy(currItem);
        }

        /// <summary>
        /// Grows while a waiting wave holds for enemies to clear. Because it grows by the same
        /// deltaTime as gameTime, the deadline stays reached and NextWave is re-checked every
        /// frame. The total shifts all later deadlines and is reset only on state entry.
        /// </summary>
        float waitTime = 0;
        /// <summary>
        /// Runs once the current wave's items are all spawned and the deadline is reached. A
        /// waiting wave holds until no enemies remain, while a non-waiting wave chains immediately,
        /// except on the last wave, which waits for enemies to clear before winning.
        /// </summary>
        private void NextWave()
        {
            WaveData w = GameDataManager.Instance.GetWaveData(GameDataManager.Instance.currChooseLevel, currWaveCount);
            if(w.needWait)
            {
                if (EnemyManager.Instance.EnemyCount == 0)
                {
                    // The wave is cleared: the last wave wins, and otherwise the next wave starts
                    // with deaths and the denominator reset to its own item count.
                    EnemyManager.Instance.ResetEnemyCountInWave();
                    if (currWaveCount == totalWaveCount)
                    {
                        OBTETIA.Util.OBTETIA_Debug.Log("you got Win!");
                        GameUIManager.Instance.SetGameWaveSliderUsed(currWaveCount);
                        GameUIManager.Instance.GameWin();
                        GameWin();
                    }
                    else
                    {
                        totalDeathCount = 0;
                        GameUIManager.Instance.SetGameWaveSliderUsed(currWaveCount);
                        currWaveCount++;
                        GameUIManager.Instance.NextWave(currWaveCount);

                        GetItemData();
                        totalItemCount = currItemData.Count;

                        comboTotalEnemyCount = totalItemCount;
                        // Folds the last item's delay into the base, so the new wave's first item
                        // spawns that many seconds after this point.
                        target.gameBaseTime += productInvoke;
                        currItemCount = 0;
                        baseCount = 0;


                        OBTETIA.Util.OBTETIA_Debug.Log("next wave need wait:" + currWaveCount);
                    }
                }
                else
                {
                    waitTime += Time.deltaTime;
                }
            }
            else
            {
                // On the last non-waiting wave this waits, checking each frame, until every enemy
                // is gone before winning.
                if (currWaveCount == totalWaveCount)
                {
                    if (EnemyManager.Instance.EnemyCount == 0)
                    {
                        OBTETIA.Util.OBTETIA_Debug.Log("you got Win!");
                        GameUIManager.Instance.GameWin();
                        GameWin();
                    }
                }
                else
                {
                    // The base is not advanced here, so the deadline is already reached and the
                    // new wave's first item spawns on the next frame. The denominator adds up
                    // across chained waves, so 5 items followed by 4 gives a bar over 9.
                    baseCount = totalItemCount;
                    currWaveCount++;
                    GameUIManager.Instance.SetGameWaveSliderCombo(currWaveCount);
                    GameUIManager.Instance.NextWave(currWaveCount);

                    GetItemData();
                    totalItemCount = currItemData.Count;

                    comboTotalEnemyCount += totalItemCount;

                    currItemCount = 0;

                    OBTETIA.Util.OBTETIA_Debug.Log("next wave neednt wait:" + currWaveCount);                
                }
            }          
        }

        /// <summary>
        /// 生产一个敌人
        /// </summary>
        /// <param name="data">敌人的数据</param>
        public void ProductAnEnemy(ItemData data)
        {
            // Negative types spawn no table entry. They count as an immediate death, and ed stays
            // null when it is passed on.
            EnemyData ed = null;

            if(data.type < 0)
            {
                totalDeathCount++;
                EnemyManager.Instance.SpecialEnemyDeath();
            }
            else
            {
                // The loop does not break, so if several entries share a type, the last match is
                // used.
                for (int i = 0; i < enemyInfos.Count; i++)
                {
                    if (data.type == enemyInfos[i].type)
                    {
                        ed = enemyInfos[i];
                    }
                }

                // An unknown type falls back to the first table entry; with an empty table, ed
                // stays null.
                if (ed == null)
                {
                    OBTETIA.Util.OBTETIA_Debug.LogError("cant set enemy type :!" + data.type);
                    if(enemyInfos.Count == 0)
                    {
                        OBTETIA.Util.OBTETIA_Debug.LogError("havent set enemy info!");
                    }
                    else
                    {
                        ed = enemyInfos[0];
                    }
                }
            }

            // Every item, including negative types, is recorded for replay before it is produced.
            ReplayManager.Instance.SetZombieBorn(data);

            EnemyManager.Instance.ProductEnemy(data, ed);
        }

        /// <summary>
        /// Reached from NextWave, from the level-end branch, and through GameManager.GameWin. It
        /// marks the win, records it for replay, starts slow motion and moves to the end state.
        /// </summary>
        public void GameWin()
        {
            target.isWin = true;
            ReplayManager.Instance.SetGameWin();
            target.CheckSlow();
            fsm.PerformTransition(Transition.S_GameComplete);
        }
        /// <summary>
        /// Reads the wave selected by currWaveCount, so it must run after that counter changes.
        /// </summary>
        private void GetItemData()
        {
          currItemData = GameDataManager.Instance.GetWaveData(GameDataManager.Instance.currChooseLevel, currWaveCount).Items;
        }

        private void CheckTransition()
        {
            if (SurvivorMananger.Instance.SurvivorsCount == 0)
            {
                OBTETIA.Util.OBTETIA_Debug.Log("you got death!");
                target.isWin = false;
                GameUIManager.Instance.GameLost();
                fsm.PerformTransition(Transition.S_GameComplete);
            }
        }

        public override void DoBeforeLeaving()
        {

        }

        public override void DoDestroy()
        {
        }
    }

    /// <summary>
    /// Waits in scaled time before settlement: TimeAfterEnd from level data after a win, or 2
    /// seconds after a loss. Slow motion started at the end of the match stretches this wait.
    /// </summary>
    internal class GameEndState : FSMState
    {
        private GameManager target;

        private float invkeTimer = 0;

        public GameEndState(GameManager target)
        {
            stateID = StateID.S_GameEnd;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state GameEndState");
            invkeTimer = 0;
            // Called on entry whether the match was won or lost.
            SurvivorMananger.Instance.GetWin();
        }

        public override void DoUpdate()
        {
            invkeTimer += Time.deltaTime;
            // The flag is rewritten every frame, so it reflects the outcome of the most recent
            // match.
            if (target.isWin)
            {
                target.userFaultBefore = false;
                if (invkeTimer >= GameDataManager.Instance.GetLevelData(-1).TimeAfterEnd)
                {
                    invkeTimer = 0;
                    CheckTransition();
                }
            }
            else
            {
                target.userFaultBefore =true;
                if (invkeTimer >= 2f)
                {
                    invkeTimer = 0;
                    CheckTransition();
                }
            }
        }

        /// <summary>
        /// The audio calls are made before the transition, so they happen before settlement is
        /// entered.
        /// </summary>
        private void CheckTransition()
        {
            MyAudioManager.Instance.ChangeBGM(string.Empty);
            MyAudioManager.Instance.ChangeBGA(string.Empty);
            fsm.PerformTransition(Transition.S_StartSettlement);
        }

        public override void DoBeforeLeaving()
        {
        }

        public override void DoDestroy()
        {
        }
    }

    /// <summary>
    /// Updates survivor minimum HP, then notifies the UI on entry. DoUpdate does nothing, so the
    /// state is left only when CheckTransition or another registered transition is triggered from
    /// outside.
    /// </summary>
    internal class SettlementState : FSMState
    {
        private GameManager target;

        public SettlementState(GameManager target)
        {
            stateID = StateID.S_Settlement;
            this.target = target;
        }

        public override void DoBeforeEntering()
        {
            OBTETIA.Util.OBTETIA_Debug.LogWarning("enter to state SettlementState");
            SurvivorMananger.Instance.UpdateMinHP();
           
            GameUIManager.Instance.OnSettlementEnter();
        }

        public override void DoUpdate()
        {
        }


        /// <summary>
        /// Public so that settlement UI code can return to the main-scene state.
        /// </summary>
        public void CheckTransition()
        {
            fsm.PerformTransition(Transition.S_BackToMainScene);
        }

        public override void DoBeforeLeaving()
        {
        }

        public override void DoDestroy()
        {
        }
    }
}
