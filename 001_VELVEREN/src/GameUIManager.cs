using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using OBTETIA.Util;
using AW.Protobuf;

public class GameUIManager : MenuBase
{
    #region 单例
    private static GameUIManager _Instance;
    public static GameUIManager Instance
    {
        get { if (_Instance != null) return _Instance; else return null; }
    }
    #endregion

    #region 事件声明
    public event System.EventHandler<ButtonEventArgs> FireEventHandler;
    public event System.EventHandler<ButtonEventArgs> FireLongPressEventHandler;
    public event System.EventHandler<ButtonEventArgs> FireRepeatingEventHandler;

    public event System.EventHandler<ButtonEventArgs> ZoomInEventHandler;
    public event System.EventHandler<ButtonEventArgs> ZoomOutEventHandler;

    public event System.EventHandler<ButtonEventArgs> PauseEventHandler;
    public event System.EventHandler<ButtonEventArgs> PauseResumeEventHandler;
    public event System.EventHandler<ButtonEventArgs> PauseBackEventHandler;
    public event System.EventHandler<ButtonEventArgs> PauseRetryEventHandler;

    public event System.EventHandler<ButtonEventArgs> SettlementNextEventHandler;
    public event System.EventHandler<ButtonEventArgs> SettlementBackEventHandler;

    public event System.EventHandler<ButtonEventArgs> SwapEventHandler;
    public event System.EventHandler<ButtonEventArgs> ReloadEventHandler;
    #endregion

    #region   UI变量
    [HideInInspector]
    public GameObject UIRoot;
    [HideInInspector]
    public bool isPause;

    [HideInInspector]
    public GameSceneUIView View;

    private AudioSource _menuAs;
    #endregion

    #region  玩家相关变量
    public Player player;
    #endregion

    #region 摇杆相关变量
    public ScrollCircle Joy;
    bool isDragJoy = false;
    public bool IsDragJoy { get { return isDragJoy; } set { isDragJoy = value; } }
    public UITouchBar Bar;
    bool isDragBar = false;
    public bool IsDragBar { get { return isDragBar; } set { isDragBar = value; } }
    public UITouchAndMove TouchAndMove;
    bool isDragTouchAndMove = false;
    public bool IsDragTouchAndMove { get { return isDragTouchAndMove; } set { isDragTouchAndMove = value; } }

    #endregion


    #region 波数相关

    private string zengYuanChuXian = "More Enemies Appeared";
    private string youXiShengLi = "Mission Complished";
    private string youXiShiBai = "Mission Failed";
    private string zuiHouYiBo = "The Last Wave";


    /// <summary>
    /// 游戏总波数
    /// </summary>
    private int totalWaveCount;
    /// <summary>
    /// 关卡需要杀死的敌人总数
    /// </summary>
    private int totalEnemyCount;


    #endregion
    #region 新手指引相关
    bool isNGStart = false;

    /// <summary>
    /// 新手指引状态
    /// </summary>
    NoviceGuidanceState NGState;
    #region 1.点击开枪
    #endregion
    #region 2.快速点击射击
    #endregion
    #region 3.点击按钮强度提升
    int totalTapPropCount = 0;
    int tapPropCount = 0;
    /// <summary>
    /// 目前步数
    /// </summary>
    int tapPropNGStartStep;
    #endregion
    #region 4.点击宝箱解锁道具
    int totalTapProp2Count = 0;
    int tapProp2Count = 0;
    #endregion
    #region 5.闯关
    #endregion
    #endregion
    private void Awake()
    {
        _Instance = this;
        float distancCount = UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().DistanceCount;
        Camera.main.orthographicSize = DataManager.BASECAMERASIZE * distancCount;
        Joy.gameObject.SetActive(false);
        Bar.gameObject.SetActive(false);

        if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.Joystick ||
            UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.JoystickAndTouch)
        {
            Joy.gameObject.SetActive(true);
            Bar.gameObject.SetActive(false);
        }
        else if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchBar ||
            UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchBarAndTouch)
        {
            Joy.gameObject.SetActive(false);
            Bar.gameObject.SetActive(true);
        }
        #region 若分辨率与配置表有差异，修改相机 FOV
        //获取当前游戏配置的期望分辨率
        float expectWidth = 1920;
        float expectHeight = 1080;
        //获取当机当前屏幕分辨率
        float screenWidth = 0;
        float screenHeight = 0;
#if UNITY_EDITOR
        screenWidth = Screen.width;
        screenHeight = Screen.height;
#else
	    //和分辨率不匹配性可以考虑屏幕宽高比变化。
	    screenWidth = Screen.width;
	    screenHeight = Screen.height;
#endif
        float screenRatio = expectWidth / expectHeight;
        float cameraRatio = screenWidth / screenHeight;
        if (screenRatio > cameraRatio)
        {
            Camera.main.orthographicSize *= screenRatio / cameraRatio;
        }
        #endregion
        Init();
    }
    public void Init()
    {
        View = GetComponent<GameSceneUIView>();
        BossWarningListener listener = View.BossWarning.AddComponent<BossWarningListener>();
        listener.SetOwner(this);
        View.NoviceGuidanceMenuUIRoot.GetComponent<NoviceGuidance>().Init();
        View.Init();
        #region

        UIRoot = GameObject.Find("UIRoot");

        List<string> btnList = new List<string>
        {
            "BtnPause",
            "BtnReload",
        };

        #region  启用UI根节点
        View.GameUIRoot.SetActive(true);
        View.PauseUIRoot.SetActive(true);
        View.SettlementUIRoot.SetActive(true);
        View.TipsUIRoot.SetActive(true);
        #endregion

        foreach (string item in btnList)
        {
            GameObject btnObj = GameObject.Find(item);
            btnObj.AddComponent<UGUIPressEventTrigger>();
            UGUIPressEventTrigger But = btnObj.GetComponent<UGUIPressEventTrigger>();
            if (btnObj.name == "BtnFire")
            {
                But.onPointUp.AddListener(() => { OnClickUp(btnObj); });
                But.onLongPress.AddListener(() => { OnLongPress(btnObj); });
                But.onPointPressing.AddListener(() => { OnPressing(btnObj); });
            }
            else if (btnObj.name == "BtnPause")
            {
                But.onPointUp.AddListener(() => { OnClickUp(btnObj); });
            }
            else
            {
                But.onPointDown.AddListener(() => { OnClick(btnObj); });
            }
        }

        #region  暂停界面按钮

        AddButton(View.PauseResume, () =>
        {
            PlayClickAudio();
            OnPauseResumeClick(View.PauseResume);
        });
        AddButton(View.PauseHome, () =>
        {
            PlayClickAudio();
            OnPauseBackClick(View.PauseHome);
        });
        AddButton(View.PauseClose, () =>
        {
            PlayClickAudio();
            OnPauseResumeClick(View.PauseClose);
        });
        AddButton(View.PauseRetry, () =>
        {
            PlayClickAudio();
            OnPauseRetryClick(View.PauseRetry);
        });
        #endregion

        #region  结算界面按钮
        AddButton(View.SettlementNext, () =>
        {
            PlayClickAudio();
            OnSettlementNextClick(View.SettlementNext);
        });
        AddButton(View.SettlementBack, () =>
        {
            PlayClickAudio();
            OnSettlementBackClick(View.SettlementBack);
        });
        AddButton(View.SettlementRetry, () =>
        {
            PlayClickAudio();
            OnSettlementRetryClick(View.SettlementRetry);
        });
        #endregion

        #region 策划案界面按钮
        AddButton(View.TipsUIBG, () =>
        {
            PlayClickAudio();
            OnTipsUIBGClick(View.SettlementRetry);
        });
        #endregion
        View.PauseUIRoot.SetActive(false);
        View.SettlementUIRoot.SetActive(false);
        View.TipsUIRoot.SetActive(false);

        View.NoviceGuidanceMenuUIRoot.SetActive(false);
        View.FastTouchNG.SetActive(false);
        View.PressTouchNG.SetActive(false);
        View.TapPropNG.SetActive(false);

        View.settlementItem.gameObject.SetActive(false);
        View.SurvivorHP.SetActive(false);
        View.KillCount.SetActive(false);
        View.HitRate.SetActive(false);
        View.Reward.SetActive(false);

        totalWaveCount = UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().Waves.Count;
        totalEnemyCount = UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().LevelTotalEnemyCount;
        InitGameWaveSlider(totalWaveCount, totalEnemyCount);

        if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
        {
            View.ReplayUIRoot.SetActive(true);
            var weaponLevels = UnityAllScenesSingleton<GameDataManager>.Instance.TempWeaponLevelList;
            View.ReplayLevelStatusText.text = (UnityAllScenesSingleton<GameDataManager>.Instance.TempLevelStatus ? "成功" : "失败") + "," + weaponLevels[0] + "," + weaponLevels[1] + "," + weaponLevels[2] + "," + weaponLevels[3];
        }
        #endregion


    }
    // Use this for initialization
    void Start()
    {
    }

    #region 场景初始化和更新
    public void ShowNoviceGuidance(NoviceGuidanceState state, int value)
    {
        NGState = state;
        switch (state)
        {
            case NoviceGuidanceState.BUY_GUN:
                break;
            case NoviceGuidanceState.FAST_SHOOT:
                FastShootNGStart(false);
                break;
            case NoviceGuidanceState.TAP_PROP:
                TapPropNGStart(value);
                break;
            case NoviceGuidanceState.TAP_PROP2:
                TapPropNGStart2();
                break;
            default:
                break;
        }

    }
    public void FastShootNGStart(bool needSlow = false)
    {
        isNGStart = true;

        View.NoviceGuidanceMenuUIRoot.SetActive(true);
        View.FastTouchNG.SetActive(true);
        View.NoviceGuidanceMenu.SetCurrState(NGState);
        View.NoviceGuidanceMenu.SetPos(1);
        View.NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchFastName);
    }
    public void TapPropNGStart(int value)
    {
        if (value != 1)
        {
            PropBase prop = PropManager.Instance.GetPropPoint(value).GetProp;
            if (prop.HasActive)
            {
                return;
            }
            else
            {

                isNGStart = true;

                tapPropCount = 0;
                totalTapPropCount = 1;
                tapPropNGStartStep++;

                View.NoviceGuidanceMenuUIRoot.SetActive(true);
                View.TapPropNG.SetActive(true);
                View.NoviceGuidanceMenu.SetCurrState(NGState);
                View.NoviceGuidanceMenu.SetPos(tapPropNGStartStep);
                View.NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTapName);
            }
        }
        else
        {
            isNGStart = true;

            tapPropCount = 0;
            totalTapPropCount = 1;
            tapPropNGStartStep++;

            View.NoviceGuidanceMenuUIRoot.SetActive(true);
            View.TapPropNG.SetActive(true);

            View.NoviceGuidanceMenu.SetCurrState(NGState);
            View.NoviceGuidanceMenu.SetSlow(true, true, 0.3f, 2f);
            View.NoviceGuidanceMenu.SetPos(tapPropNGStartStep);
            View.NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTapName);
        }
    }
    public void TapPropNGStart2()
    {
        isNGStart = true;

        tapProp2Count = 0;
        totalTapProp2Count = 1;

        View.NoviceGuidanceMenuUIRoot.SetActive(true);
        View.TapPropNG.SetActive(true);

        View.NoviceGuidanceMenu.SetCurrState(NGState);
        View.NoviceGuidanceMenu.SetPos(1);
        View.NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTapName);
    }

    public void TapPropCountAdd()
    {
        tapPropCount++;
    }
    public void TapPropCountAdd2()
    {
        tapProp2Count++;
    }
    void NGCheck()
    {
        if (!isNGStart)
        {
            return;
        }
        switch (NGState)
        {
            case NoviceGuidanceState.BUY_GUN:
                break;
            case NoviceGuidanceState.FAST_SHOOT:
                FastShootUpdate();
                break;
            case NoviceGuidanceState.TAP_PROP:
                TapPropUpdate();
                break;
            case NoviceGuidanceState.TAP_PROP2:
                TapPropUpdate2();
                break;
            default:
                break;
        }
    }
    #region 检查守卫操作
    void FastShootUpdate()
    {
    }
    void TapPropUpdate()
    {
        if (tapPropCount >= totalTapPropCount)
        {
            UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.TapPropEnd();
        }
    }
    void TapPropUpdate2()
    {
        if (tapProp2Count >= totalTapProp2Count)
        {
            UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.TapPropEnd2();
        }
    }
    #endregion
    #region 收起所有指引
    public void HideNoviceGuidance()
    {
        View.NoviceGuidanceMenuUIRoot.gameObject.GetComponent<NoviceGuidance>().PlayAnima(NoviceGuidance.ResetName);
        isNGStart = false;
        View.NoviceGuidanceMenuUIRoot.SetActive(false);
        View.FastTouchNG.SetActive(false);
        View.PressTouchNG.SetActive(false);
        View.TapPropNG.SetActive(false);
    }
    #endregion
    #endregion
    public void SetWeaponName(string name)
    {
        View.WeaponNameText.text = name;
        View.WeaponImage.sprite = Resources.Load("textures/weapon/" + name, typeof(Sprite)) as Sprite;
        View.WeaponImage.SetNativeSize();
    }
    public void SetHitDamage(float damage)
    {
        if (View.DamageQueue == null)
        {
            View.DamageQueue = new Queue<float>();
        }
        View.DamageQueue.Enqueue(damage);
        if (View.DamageQueue.Count > 10)
        {
            View.DamageQueue.Dequeue();
        }
        var damages = View.DamageQueue.ToArray();
        string damageText = damages[0].ToString();
        for (int i = 1; i < damages.Length; i++)
        {
            damageText += ("  " + damages[i]);
        }
        View.HitDamageText.text = damageText;
    }
    #region 键盘响应
    public void OnClick(GameObject sender)
    {
        ButtonEventArgs e = new ButtonEventArgs();
        switch (sender.name)
        {
            case "BtnZoomIn":
                if (ZoomInEventHandler != null)
                    ZoomInEventHandler(this, e);
                break;
            case "BtnZoomOut":
                if (ZoomOutEventHandler != null)
                    ZoomOutEventHandler(this, e);
                break;
            case "BtnSwap":
                if (SwapEventHandler != null)
                    SwapEventHandler(this, e);
                OnSwapClick();
                break;
            case "BtnReload":
                if (ReloadEventHandler != null)
                    ReloadEventHandler(this, e);
                OnReloadClick();
                break;
            default:
                Debug.Log("none");
                break;
        }
    }
    void OnDestroy()
    {

    }
    public void HideZoom()
    {
        GameObject.Find("BtnZoomIn").SetActive(false);

        GameObject.Find("BtnZoomOut").SetActive(false);
    }

    void OnApplicationPause(bool focus)
    {
        if (focus && !isPause)
        {
            Debug.Log("进入后台");
            OnPauseClick();
        }
        else
        {
            Debug.Log("进入前台");
        }
    }
    #region
    public void OnClickUp(GameObject sender)
    {
        ButtonEventArgs e = new ButtonEventArgs();
        switch (sender.name)
        {
            case "BtnFire":
                if (FireEventHandler != null)
                    FireEventHandler(this, e);
                break;
            case "BtnPause":
                if (PauseEventHandler != null)
                    PauseEventHandler(this, e);
                OnPauseClick();
                break;
            default:
                break;
        }
    }
    public void OnPressing(GameObject sender)
    {
        ButtonEventArgs e = new ButtonEventArgs();
        switch (sender.name)
        {
            case "BtnFire":
                if (FireRepeatingEventHandler != null)
                    FireRepeatingEventHandler(this, e);
                break;
            default:
                break;
        }
    }
    public void OnLongPress(GameObject sender)
    {
        ButtonEventArgs e = new ButtonEventArgs();
        switch (sender.name)
        {
            case "BtnFire":
                if (FireLongPressEventHandler != null)
                    FireLongPressEventHandler(this, e);
                break;
            default:
                break;
        }
    }
    #endregion
    void Update()
    {
        if (!isPause)
        {
            SetGameWaveSliderPercent(View.GameWaveSliderImageTargetPer);
            NGCheck();
        }
        GamingAndroidApplicationUpdate();
    }

    private void GamingAndroidApplicationUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            if (!isPause)
            {
                OnPauseClick();
            }
            else if (View.PauseUIRoot.activeSelf)
            {
                OnPauseResumeClick(null);
            }
        }
    }


    #endregion

    #region 响应实现
    private void OnPauseClick()
    {
        OBTETIA_Debug.Log("OnPauseClick");

        Time.timeScale = 0;
        isPause = true;
        View.PauseUIRoot.SetActive(true);
        View.GameUIRoot.SetActive(false);
        MyAudioManager.Instance.ChangeBGA(string.Empty);
        MyAudioManager.Instance.ChangeBGM(string.Empty);
        if (_menuAs != null)
        {
            _menuAs.Play();
        }
    }

    private void OnSwapClick()
    {
        Debug.Log("OnSwapClick");
        player.SwapWeapon();
    }

    private void OnReloadClick()
    {
        Debug.Log("OnReloadClick");
        player.Reload();
    }

    private void OnPauseResumeClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnPauseResumeClick");
        Time.timeScale = 1;
        isPause = false;
        View.PauseUIRoot.SetActive(false);
        View.GameUIRoot.SetActive(true);
        MyAudioManager.Instance.ResumeBGA();
        MyAudioManager.Instance.ResumeBGM();
        if (UnityAllScenesSingleton<GlobalManager>.Instance.ShopTest)
        {
            if (sender == View.PauseClose)
            {
                UnityAllScenesSingleton<GameManager>.Instance.StopProductEnemy();
                EnemyManager.Instance.SendDamageToAllEnemy(10000, DamageType.buttle);
            }
        }
    }
    private void OnPauseBackClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnPauseBackClick");
        ReplayManager.Instance.EndRecord();
        RedRecorder.LevelInfoEvent(GameDataManager.Instance.currChooseLevel,
                                                                                    LevelStatus.LevelState_quit, 0, 0, 0, 0, 0,
                                                                                    (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
        Time.timeScale = 1;
        GameManager.Instance.ChangeScene(SceneIndex.MainScene);
    }
    private void OnPauseRetryClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnPauseRetryClick");
        Time.timeScale = 1;
        ReplayManager.Instance.EndRecord();
        RedRecorder.LevelInfoEvent(GameDataManager.Instance.currChooseLevel,
                                                                                    LevelStatus.LevelState_retry, 0, 0, 0, 0, 0,
                                                                                    (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
        ReplayManager.Instance.Init();
        GameManager.Instance.ChangeScene(SceneIndex.LoadingScene);
    }

    private void OnSettlementNextClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnSettlementNextClick");
        UnityAllScenesSingleton<GameDataManager>.Instance.SetCurrChooseLevel(UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel + 1);
        ReplayManager.Instance.EndRecord();
        Time.timeScale = 1;
        GameManager.Instance.ChangeScene(SceneIndex.MainScene);
    }
    private void OnSettlementBackClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnSettlementBackClick");
        Time.timeScale = 1;
        ReplayManager.Instance.EndRecord();
        RedRecorder.LevelInfoEvent(GameDataManager.Instance.currChooseLevel,
                                                                                    LevelStatus.LevelState_quit, 0, 0, 0, 0, 0,
                                                                                    (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
        UnityAllScenesSingleton<GameManager>.Instance.ChangeScene(SceneIndex.MainScene);
    }
    private void OnSettlementRetryClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnSettlementRetryClick");
        Time.timeScale = 1;
        ReplayManager.Instance.EndRecord();
        RedRecorder.LevelInfoEvent(GameDataManager.Instance.currChooseLevel,
                                                                                    LevelStatus.LevelState_retry, 0, 0, 0, 0, 0,
                                                                                    (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
        ReplayManager.Instance.Init();
        UnityAllScenesSingleton<GameManager>.Instance.ChangeScene(SceneIndex.LoadingScene);
    }

    private void OnTipsUIBGClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnTipsUIBGClick");
        if (UnityAllScenesSingleton<GameDataManager>.Instance.isChoosingSpecialLevel
            && UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel == 1)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.BeginnerLevelEnd();
            UnityAllScenesSingleton<GameDataManager>.Instance.SetPlayerChooseWeapon(1);
            UnityAllScenesSingleton<GameDataManager>.Instance.SetCurrChooseLevel(1);
            Time.timeScale = 1;
            RedRecorder.LevelInfoEvent(-1,
                                                                                    LevelStatus.LevelState_retry, 0, 0, 0, 0, 0,
                                                                                    (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
            UnityAllScenesSingleton<GameManager>.Instance.ChangeScene(SceneIndex.MainScene);
        }
    }

    public void OnSettlementEnter()
    {
        OBTETIA_Debug.Log("OnSettlementEnter");
        Time.timeScale = 0;
        isPause = true;
        if (UnityAllScenesSingleton<GameDataManager>.Instance.isChoosingSpecialLevel)
        {
            SpecialLevelSettlementEnter();
        }
        else
        {
            NormalLevelSettlementEnter();
        }
    }

    public void SpecialLevelSettlementEnter()
    {
        if (UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel == 1)
        {
            View.TipsUIRoot.SetActive(true);
            View.TipsUITitle.text = " ";
        }
    }
    public void NormalLevelSettlementEnter()
    {
        View.SettlementUIRoot.SetActive(true);
        View.GameUIRoot.SetActive(false);

        if (UnityAllScenesSingleton<GameManager>.Instance.isWin)
        {
            int shootCount = UnityAllScenesSingleton<GameManager>.Instance.shootCount;
            RedRecorder.LevelInfoEvent(UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel,
                                                                                        LevelStatus.LevelState_finish, 0,
                                                                                        shootCount == 0 ? 0 : Mathf.RoundToInt((float)UnityAllScenesSingleton<GameManager>.Instance.hitCount / (float)shootCount * 100),
                                                                                        0,
                                                                                        shootCount == 0 ? 0 : Mathf.RoundToInt((float)UnityAllScenesSingleton<GameManager>.Instance.headShotCount / (float)shootCount * 100),
                                                                                        UnityAllScenesSingleton<GameManager>.Instance.maxComboCount,
                                                                                        (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
            View.SettlementTitle.text = "Mission " + UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel + " Completed";
            View.SettlementSightWin.SetActive(true);
            View.SettlementBG.SetActive(true);
            View.SettlementSightFailed.SetActive(false);

            View.SettlementNext.SetActive(false);
            StartCoroutine(WinUI());
            View.SettlementRetry.SetActive(false);
        }
        else
        {
            RedRecorder.LevelInfoEvent(UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel,
                                                                                        LevelStatus.LevelState_fail, 0, 0, 0, 0, 0,
                                                                                        (int)GlobalManager.Instance.f_FPS, ReplayManager.Instance.Record);
            View.SettlementTitle.text = "Mission " + UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel + " Failed";
            View.SettlementSightWin.SetActive(false);
            View.SettlementBG.SetActive(false);
            View.SettlementSightFailed.SetActive(true);

            View.SettlementNext.SetActive(false);
            StartCoroutine(WinUI());
            View.SettlementRetry.SetActive(true);
        }
        if (UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel == UnityAllScenesSingleton<GameDataManager>.Instance.GetTotalLevelCount())
        {
            if (UnityAllScenesSingleton<GameManager>.Instance.isWin)
            {
                View.SettlementNext.SetActive(false);
                View.SettlementTitle.text = "Congratulations!" + "\n" + "All Mission Completed";

            }
        }
    }
    /// <summary>
    /// 被击中效果
    /// </summary>
    public void PlayParticle(string name, Transform pos, int value = 0, float value2 = 0, bool needFollow = false)
    {
        switch (name)
        {
            case "HeadShoot":
                GameObject part = Instantiate(View.HeadShoot, pos);
                Vector3 targetPos = Tools.ChangeWorldSpaceToUGUISpace(pos.position);
                part.GetComponent<RectTransform>().anchoredPosition3D = targetPos;
                part.transform.SetParent(View.Particles);
                part.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                part.GetComponent<Animator>().SetTrigger("Play");
                Destroy(part, 2.5f);
                break;
            case "Damage":
                break;
            default:
                OBTETIA_Debug.LogWarning("cant find particle " + name);
                break;
        }
    }
    /// <summary>
    ///  胜利动画
    /// </summary>
    /// <returns></returns>
    private IEnumerator WinUI()
    {
        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);

        GameObject[] tempTipList = new GameObject[] { View.KillCountSet, View.SurvivorHPSet, View.HitRateSet };
        Text[] tempTextList = new Text[] { View.KillCountText, View.SurvivorHPText, View.HitRateText };
        GameObject[] tempGoList = new GameObject[] { View.KillCount, View.SurvivorHP, View.HitRate };

        int hpPercent = (int)UnityAllScenesSingleton<GameManager>.Instance.SurvivorMinHP;
        int hitRatePercent = 0;
        if (UnityAllScenesSingleton<GameManager>.Instance.shootCount == 0)
        {
            hitRatePercent = 0;
        }
        else
        {
            hitRatePercent = (int)(((float)UnityAllScenesSingleton<GameManager>.Instance.hitCount / (float)UnityAllScenesSingleton<GameManager>.Instance.shootCount) * 100);
        }
        if (hitRatePercent > 100)
        {
            hitRatePercent = 100;
        }
        Settlement settlement = UnityAllScenesSingleton<ShopDataManager>.Instance.GetMoneyCount(UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData().LevelTotalEnemyCount,
                        EnemyManager.Instance.TotalDeathEnemyCount,
                        hpPercent,
                        hitRatePercent,
                        UnityAllScenesSingleton<GameManager>.Instance.isWin);
        string[] endString = new string[]
        {
            EnemyManager.Instance.TotalDeathEnemyCount.ToString(),
            "> "+UnityAllScenesSingleton<ShopDataManager>.Instance.LowHPPercent+"%",
            "> "+UnityAllScenesSingleton<ShopDataManager>.Instance.LowHitRatePercent+"%",
        };
        for (int i = 0; i < 3; i++)
        {
            tempTipList[i].SetActive(false);
            tempGoList[i].SetActive(false);

        }
        MyAudioManager.Instance.Play(AudioName.tapBig, transform, false, false);
        int starIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            tempGoList[i].SetActive(true);
            if (i == 0)
            {
                tempTipList[i].SetActive(true);
                tempTextList[i].text = endString[i];
            }
            if (i == 1)
            {
                tempTextList[i].text = endString[i];
                if (UnityAllScenesSingleton<GameManager>.Instance.SurvivorMinHP >= UnityAllScenesSingleton<ShopDataManager>.Instance.LowHPPercent)
                {
                    tempTipList[i].SetActive(true);
                }
                else
                {
                    continue;
                }
            }
            if (i == 2)
            {
                tempTextList[i].text = endString[i];
                if ((float)UnityAllScenesSingleton<GameManager>.Instance.hitCount / (float)UnityAllScenesSingleton<GameManager>.Instance.shootCount >= UnityAllScenesSingleton<ShopDataManager>.Instance.LowHitRatePercent / 100f)
                {
                    tempTipList[i].SetActive(true);
                }
                else
                {
                    continue;
                }
            }
            starIndex++;
        }
        if (UnityAllScenesSingleton<GameManager>.Instance.isWin)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.SetPlayerMaxLevelCount(starIndex);
            View.RewardText.text = settlement.totalCount.ToString();
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.Star, 3), transform, false, false);
            View.SettlementNext.SetActive(true);
        }
        else
        {
            View.RewardText.text = settlement.totalCountFault.ToString();
            MyAudioManager.Instance.Play(AudioName.UNUIClick, transform, false, false);
        }
        View.Reward.SetActive(true);

        if (UnityAllScenesSingleton<GameManager>.Instance.isWin)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.SetCoins(settlement.totalCount);
        }
        else
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.SetCoins(settlement.totalCountFault);
        }

    }
    #endregion
    #region Boss警告相关
    /// <summary>
    /// 初始化波数进度条
    /// </summary>
    void InitGameWaveSlider( int totalWaveCount, int totalEnemyCount)
    {
        SetGameWaveEnemyInfo(0, totalEnemyCount);
        SetGameWaveSliderPercent(0);
        int chapterCount = 10;

        #region 60
        int level = UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel;

        if (level > 285)
        {
            chapterCount = 60;
            if ((level - 285) % chapterCount == 0)
            {
                View.LevelTipsText.text = "Level " + ((level - 285) / chapterCount + 11) + "-" + chapterCount;
            }
            else
            {
                View.LevelTipsText.text = "Level " + (((level - 285) / chapterCount) + 11 + 1) + "-" + ((level - 285) % chapterCount);
                Debug.Log(View.LevelTipsText.text);
            }
        }
        else if (level > 105)
        {
            chapterCount = 45;
            if ((level - 105) % chapterCount == 0)
            {
                View.LevelTipsText.text = "Level " + ((level - 105) / chapterCount + 7) + "-" + chapterCount;
            }
            else
            {
                View.LevelTipsText.text = "Level " + (((level - 105) / chapterCount) + 7 + 1) + "-" + ((level - 105) % chapterCount);
                Debug.Log(View.LevelTipsText.text);
            }
        }
        else if (level > 80)
        {
            chapterCount = 25;

            if ((level - 80) % chapterCount == 0)
            {
                View.LevelTipsText.text = "Level " + ((level - 80) / chapterCount + 6) + "-" + chapterCount;
            }
            else
            {
                View.LevelTipsText.text = "Level " + (((level - 80) / chapterCount) + 6 + 1) + "-" + ((level - 80) % chapterCount);
            }
        }
        else if (level > 60)
        {
            chapterCount = 20;

            if ((level - 60) % chapterCount == 0)
            {
                View.LevelTipsText.text = "Level " + ((level - 60) / chapterCount + 5) + "-" + chapterCount;
            }
            else
            {
                View.LevelTipsText.text = "Level " + (((level - 60) / chapterCount) + 5 + 1) + "-" + ((level - 60) % chapterCount);
            }
        }
        else if (level > 30)
        {
            chapterCount = 15;

            if ((level - 30) % chapterCount == 0)
            {
                View.LevelTipsText.text = "Level " + ((level - 30) / chapterCount + 3) + "-" + chapterCount;
            }
            else
            {
                View.LevelTipsText.text = "Level " + (((level - 30) / chapterCount) + 3 + 1)
                + "-" + ((level - 30) % chapterCount);
            }
        }
        else if (level % chapterCount == 0)
        {
            View.LevelTipsText.text = "Level " + level / chapterCount + "-" + chapterCount;
        }
        else
        {
            View.LevelTipsText.text = "Level " + (level / chapterCount + 1) + "-"
                 + level % chapterCount;
        }
        View.GameWaveSliderGrip.cellSize = new Vector2(View.GameWaveSliderGripStartCellSizeX * 3 / totalWaveCount, View.GameWaveSliderGrip.cellSize.y);
        #endregion

        for (int i = 0; i < totalWaveCount; i++)
        {
            View.GameWaveSliderItemItems[i].Init(totalWaveCount, i);
        }
        for (int i = totalWaveCount; i < View.GameWaveSliderItemItems.Length; i++)
        {
            View.GameWaveSliderItemItems[i].gameObject.SetActive(false);
        }

    }
    public void SetGameWaveSlider(int wave, float per)
    {

        SetGameWaveEnemyInfo(EnemyManager.Instance.TotalDeathEnemyCount, totalEnemyCount);


        View.GameWaveSliderImageTargetPer = (1f / totalWaveCount) * (wave - 1) + (1f - per) * (1f / totalWaveCount);
    }

    public void SetGameWaveEnemyInfo(int now, int total)
    {
        View.WaveTextSliderText.text = now + "/" + total;
    }
    /// <summary>
    /// 修正进度，每帧渲染ui
    /// </summary>
    /// <param name="per"></param>
    public void SetGameWaveSliderPercent(float per)
    {
        float curPer = View.GameWaveSliderImage.fillAmount;
        if (curPer < per)
        {
            curPer += 0.1f * Time.deltaTime;
        }
        else
        {
            curPer = per;
        }
        View.GameWaveSliderImage.fillAmount = curPer;

        View.GameWaveSliderFaill.position = Vector3.Lerp(View.GameWaveSliderFaillStartPoint.position, View.GameWaveSliderFaillEndPoint.position, curPer);
    }
    public void NextWave(int wave)
    {
        if (wave >= totalWaveCount)
        {
            View.WaveTips.SetActive(true);
            View.WaveTipsText.text = zuiHouYiBo;
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), Camera.main.transform, 1f, 2f, true, false);
            View.WaveTips.GetComponent<Animator>().SetTrigger("Play");

        }

    }

    public void GameWin()
    {
        View.WaveTips.SetActive(true);
        View.WaveTipsText.text = youXiShengLi;
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), Camera.main.transform, 1f, 2f, true, false);
        View.WaveTips.GetComponent<Animator>().SetTrigger("Play");

    }
    public void GameLost()
    {
        View.WaveTips.SetActive(true);
        View.WaveTipsText.text = youXiShiBai;
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), Camera.main.transform, 1f, 2f, true, false);
        View.WaveTips.GetComponent<Animator>().SetTrigger("Play");

    }
    public void SetGameWaveSliderUsed(int wave)
    {
        View.GameWaveSliderItemItems[totalWaveCount - wave].WaveComplete();
    }
    public void SetGameWaveSliderCombo(int wave)
    {
        if (wave > 1)
        {
            GameWaveSliderItem comboTempItem = View.GameWaveSliderItemItems[totalWaveCount - wave + 1];
            View.WaveTips.SetActive(true);
            View.WaveTipsText.text = zengYuanChuXian;
            View.WaveTips.GetComponent<Animator>().SetTrigger("Play");
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), Camera.main.transform, 1f, 2f, true, false);
            comboTempItem.AddCombo();
            View.GameWaveSliderItemItems[totalWaveCount - wave].gameObject.SetActive(false);
            View.GameWaveSliderItemItems[totalWaveCount - wave] = comboTempItem;
        }
    }

    public void ShowBossWarning(EnemyType type)
    {
        View.BossWarning.SetActive(true);
        View.BossWarningImage.sprite = View.GetBossSpriteByEnemyType(type);
    }
    public void PlayWarningBGM()
    {
        MyAudioManager.Instance.Play(AudioName.BossWarning2, Camera.main.transform, false, false);
    }
    public void WarningEnd()
    {
        View.BossWarning.SetActive(false);
    }
    public bool BossWarningCheck()
    {
        return !View.BossWarning.active;
    }
    #endregion
}
