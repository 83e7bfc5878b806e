/*
 * Exposes one UIManager through a static Instance set in Awake, and switches between child menus
 * found under this object. ChangeUI records the previous and current UIIndex, optionally hides the
 * menus, then activates the requested one. Escape or P maps each current menu to a back target.
 * The remaining methods forward novice-guidance and shop actions to ShopMenu and
 * NoviceGuidanceMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    private static UIManager _Instance;

    [HideInInspector]
    public MainMenu MainMenu;
    [HideInInspector]
    public LevelSelect LevelSelect;
    [HideInInspector]
    public ShopMenu ShopMenu;
    [HideInInspector]
    public TestToolMenu TestMenu;
    [HideInInspector]
    public UserInfoMenu UserInfoMenu;
    [HideInInspector]
    public NoviceGuidance NoviceGuidanceMenu;
    [HideInInspector]
    public ResourceLoading ResourceLoadingMenu;
    [HideInInspector]
    public QuitConfirmMenu QuitConfirmMenu;
    [HideInInspector]
    public GameObject DeepBackground;

    private UIIndex currUIIndex;
    private UIIndex preUIIndex;

    private bool hasSet;

    public static UIManager Instance
    {
        get
        {
            // Unity overloads == for destroyed objects, so after the manager is destroyed this
            // returns a real null rather than the stale reference.
            if(_Instance == null)
            {
                return null;
            }
            return _Instance;
        }
    }
    // Use this for initialization
    void Awake()
    {
        // Assigned before Init, and a second UIManager waking later would overwrite it.
        _Instance = this;
        Init();
    }

    public void Init()
    {
        // Passing true includes inactive children. A menu that is not found stays null: ChangeUI
        // and HideAllUI check for null, but the forwarding methods below need ShopMenu and
        // NoviceGuidanceMenu present.
        MainMenu = GetComponentInChildren<MainMenu>(true);
        LevelSelect = GetComponentInChildren<LevelSelect>(true);
        ShopMenu = GetComponentInChildren<ShopMenu>(true);
        TestMenu = GetComponentInChildren<TestToolMenu>(true);
        UserInfoMenu = GetComponentInChildren<UserInfoMenu>(true);
        NoviceGuidanceMenu = GetComponentInChildren<NoviceGuidance>(true);
        ResourceLoadingMenu = GetComponentInChildren<ResourceLoading>(true);
        QuitConfirmMenu = GetComponentInChildren<QuitConfirmMenu>(true);
        // Takes the first Image in hierarchy order, which includes an Image on this object itself.
        DeepBackground = GetComponentInChildren<Image>(true).gameObject;
        if (NoviceGuidanceMenu != null)
        {
            NoviceGuidanceMenu.gameObject.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Polls each frame until GameManager exists, then checks once whether play returned from
        // the game scene and, if so, opens the shop. hasSet stops the check from repeating.
        if(!hasSet)
        {
            if(UnityAllScenesSingleton<GameManager>.GetInstance() != null)
            {
                hasSet = true;
                if(UnityAllScenesSingleton<GameManager>.Instance.HasReturnFormGameScene)
                {
                    Instance.ChangeUI(UIIndex.ShopMenu,true);
                }
            }
        }
        MainMenuAndroidApplicationUpdate();
    }

    private void MainMenuAndroidApplicationUpdate()
    {
        // Escape is also what Android's back button reports, and P triggers the same handling.
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P))
        {
            switch (currUIIndex)
            {
                case UIIndex.MainMenu:
                    // Opens without hiding, so the confirmation overlays the main menu, and
                    // preUIIndex keeps MainMenu for BackFromQuitConfirmMenu.
                    ChangeUI(UIIndex.QuitConfirmMenu, false);
                    break;
                case UIIndex.LevelSelect:
                    ChangeUI(UIIndex.ShopMenu, true);
                    break;
                case UIIndex.ShopMenu:
                    // During the BUY_GUN guidance step the back key leaves the shop open.
                    if(UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.GetCurrState() != NoviceGuidanceState.BUY_GUN)
                    {
                        ChangeUI(UIIndex.MainMenu, true);
                    }
                    break;
                case UIIndex.TestMenu:
                    ChangeUI(UIIndex.MainMenu, true);
                    break;
                case UIIndex.ResourceLoadingMenu:
                    break;
                case UIIndex.QuitConfirmMenu:
                    BackFromQuitConfirmMenu();
                    break;
                default:
                    break;
            }
        }
    }

    public void BackFromQuitConfirmMenu()
    {
        // Only restores the index without reactivating anything, because the previous menu was
        // never hidden when the overlay opened.
        if (currUIIndex == UIIndex.QuitConfirmMenu)
        {
            currUIIndex = preUIIndex;
            if (QuitConfirmMenu != null)
            {
                QuitConfirmMenu.gameObject.SetActive(false);
            }
        }
    }

    public void ChangeUI(UIIndex index ,bool needHide = true)
    {
        // Overwritten on every call, so only one step of history exists, and two calls in a row
        // lose the earlier screen.
        preUIIndex = currUIIndex;
        currUIIndex = index;
        if(needHide)
        {
            HideAllUI();
        }
        // Indexes not listed here activate nothing but are still recorded as current.
        switch (index)
        {
            case UIIndex.MainMenu:
                if(MainMenu != null)
                {
                    MainMenu.gameObject.SetActive(true);
                }
                break;
            case UIIndex.LevelSelect:
                if (LevelSelect != null)
                {
                    LevelSelect.gameObject.SetActive(true);
                }
                break;
            case UIIndex.ShopMenu:
                if (ShopMenu != null)
                {
                    ShopMenu.gameObject.SetActive(true);
                }
                // The shop screen shows together with the user info panel.
                if (UserInfoMenu != null)
                {
                    UserInfoMenu.gameObject.SetActive(true);
                }
                break;
            case UIIndex.TestMenu:
                if (TestMenu != null)
                {
                    TestMenu.gameObject.SetActive(true);
                }
                break;
            case UIIndex.ResourceLoadingMenu:
                if (ResourceLoadingMenu != null)
                {
                    ResourceLoadingMenu.gameObject.SetActive(true);
                    // Init runs after activation, on every change to this menu.
                    ResourceLoadingMenu.Init();
                }
                break;
            case UIIndex.QuitConfirmMenu:
                if (QuitConfirmMenu != null)
                {
                    QuitConfirmMenu.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// QuitConfirmMenu and DeepBackground are left untouched here.
    /// </summary>
    public void HideAllUI()
    {
        if (MainMenu != null)
        {
            MainMenu.gameObject.SetActive(false);
        }
        if (LevelSelect != null)
        {
            LevelSelect.gameObject.SetActive(false);
        }
        if (ShopMenu != null)
        {
            ShopMenu.gameObject.SetActive(false);
        }
        if (TestMenu != null)
        {
            TestMenu.gameObject.SetActive(false);
        }
        if (UserInfoMenu != null)
        {
            UserInfoMenu.gameObject.SetActive(false);
        }
        if (NoviceGuidanceMenu != null)
        {
            NoviceGuidanceMenu.gameObject.SetActive(false);
        }
        if (ResourceLoadingMenu != null)
        {
            ResourceLoadingMenu.gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Shows the shop's start button again, undoing the START_GAME step of ShowNoviceGuidance, then
    /// hides the guidance start prompt.
    /// </summary>
    public void HideStartNG()
    {
        SetStartButtonActive();
        NoviceGuidanceMenu.HideStartNG();
    }

    public void SetStartButtonActive()
    {
        ShopMenu.ShowStart();
    }

    public void SetStartButtonUnactive()
    {
        ShopMenu.HideStart();
    }

    public bool GetStartButtonActive()
    {
        return ShopMenu.GetStartButtonActive();
    }

    public void HideLevelUp()
    {
        NoviceGuidanceMenu.HideLevelUp();
    }

    /// <summary>
    /// Each handled state activates the overlay, sets its state (and for LEVEL_UP, the index)
    /// before Init, places it at position 1 and plays the hand-touch animation. BUY_GUN and
    /// LEVEL_UP hide the shop's back button, and START_GAME hides the start button instead. Other
    /// states do nothing.
    /// </summary>
    public void ShowNoviceGuidance(NoviceGuidanceState state,int index = 1)
    {
        if(state == NoviceGuidanceState.BUY_GUN)
        {
            ShopMenu.HideBack();
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetCurrState(NoviceGuidanceState.BUY_GUN);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
        else if (state == NoviceGuidanceState.LEVEL_UP)
        {
            ShopMenu.HideBack();
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetCurrState(NoviceGuidanceState.LEVEL_UP);
            NoviceGuidanceMenu.SetLevelUpIndex(index);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
        else if (state == NoviceGuidanceState.START_GAME)
        {
            SetStartButtonUnactive();
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetCurrState(NoviceGuidanceState.START_GAME);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
        else if (state == NoviceGuidanceState.CHANGE_LEFT)
        {
            NoviceGuidanceMenu.gameObject.SetActive(true);
            NoviceGuidanceMenu.SetCurrState(NoviceGuidanceState.CHANGE_LEFT);
            NoviceGuidanceMenu.Init();
            NoviceGuidanceMenu.SetPos(1);
            NoviceGuidanceMenu.PlayAnima(NoviceGuidance.HandTouchName);
        }
    }

    public void HideNoviceGuidance()
    {
        // Plays the reset animation before deactivating the overlay, and restores the back button
        // that ShowNoviceGuidance hid.
        NoviceGuidanceMenu.PlayAnima(NoviceGuidance.ResetName);
        ShopMenu.ShowBack();
        NoviceGuidanceMenu.gameObject.SetActive(false);
    }

    public void SetBuyButtonClick()
    {
        ShopMenu.SetBuyButtonClick();
    }

    public void SetBuyButtonUnclick()
    {
        ShopMenu.SetBuyButtonUnclick();
    }

    public void NoviceGuidanceBuyClick(GameObject sender)
    {
        ShopMenu.OnBuyButtonClick(sender);
    }

    public void NoviceGuidanceLevelUpClick(GameObject sender)
    {
        // Ignores sender and uses the guidance menu's LevelUpIndex.
        ShopMenu.OnLevelUpButtonClick(NoviceGuidanceMenu.LevelUpIndex);
    }

    public void NoviceGuidanceStartButtonClick(GameObject sender)
    {
        ShopMenu.OnMapButtonClick(sender);
    }

    public string GetMapText()
    {
        return ShopMenu.GetMapText();
    }

    public void ChangeLeftButtonClick()
    {
        ShopMenu.ChangeLeftButtonClick();
    }
}
