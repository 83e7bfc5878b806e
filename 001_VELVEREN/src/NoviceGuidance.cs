/*
 * Drives the on-screen tutorial hand: each frame it points a touch marker at whatever the current
 * guidance step needs, and it shows or hides the buy, level-up, start-game and change-side panels
 * to match that step. An outside caller sets the step with SetCurrState, picks the marker position
 * with SetPos, and may slow or freeze time with SetSlow. Init wires the buttons once, then applies
 * per-step visibility on every call. Button clicks are forwarded to UIManager and
 * NoviceGuidanceManager, and animator parameters are driven by the static name strings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NoviceGuidance : MenuBase
{
    /// <summary>
    /// Found on the same GameObject in Init; most methods dereference it, so Init must run before
    /// them (Start does this, and HideStartNG forces it).
    /// </summary>
    private NoviceGuidanceView view;



    private int totalPage = 0;
    private int lastItems = 0;

    private Animator animator;
    /// <summary>
    /// Animator parameter names passed to PlayAnima or SetTrigger; the tap and press names use the
    /// same parameter as the plain touch name.
    /// </summary>
    [HideInInspector]
    public static string HandTouchName = "touch";
    [HideInInspector]
    public static string HandTouchFastName = "touchFast";
    [HideInInspector]
    public static string HandTapName = "touch";
    [HideInInspector]
    public static string HandPressName = "touch";
    [HideInInspector]
    public static string ResetName = "reset";

    /// <summary>
    /// Enemy the FAST_SHOOT step aims at; cleared and found again by SetPos, and looked up lazily
    /// in Update while it is null.
    /// </summary>
    private EnemyBase targetZombie;

    private bool needSlow = false;
    private bool needPause = false;

    /// <summary>
    /// Shared index into view.LevelUpPoint, LevelUpImage and LevelUpButton, so it must be in range
    /// for all three.
    /// </summary>
    private int levelUpIndex = 0;



    public bool NeedSlow
    {
        get { return needSlow; }
    }

    public int LevelUpIndex
    {
        get { return levelUpIndex; }
    }

    private NoviceGuidanceState currState;

    public void SetCurrState(NoviceGuidanceState currState)
    {
        this.currState = currState;
    }

    /// <summary>
    /// startSpeed is applied at once only when needSlow is true; the gradual slide to a full stop
    /// runs only when needpause is true.
    /// </summary>
    public void SetSlow(bool needSlow,bool needpause,float startSpeed, float totalTime)
    {
        this.needSlow = needSlow;
        this.needPause = needpause;
        if (needSlow)
        {
            Time.timeScale = startSpeed;
        }
        if (needpause)
        {
            StartCoroutine(SlowToPause(totalTime));
        }
    }

    /// <summary>
    /// Uses real-time waits, because the scaled waits would stretch out as timeScale drops. After a
    /// 1 s pause it multiplies timeScale by 0.983 every 0.1 s for totalTime/0.1 steps. With
    /// totalTime 2 that is 20 steps, about 0.71 of the start speed, and then timeScale is set to 0.
    /// </summary>
    IEnumerator SlowToPause(float totalTime)
    {
        yield return new WaitForSecondsRealtime(1.0f);

        // count is a float, so a fractional result rounds up in the loop: 0.25 s gives 2.5, which
        // runs steps 0, 1 and 2.
        float count = totalTime / 0.1f;

        for (int i = 0;i < count;++i)
        {
            yield return new WaitForSecondsRealtime(0.1f);
            // If the game manager reports it is slowing time itself, this coroutine stops changing
            // timeScale and skips the final freeze.
            if (GameManager.Instance.isSlowing)
            {
                break;
            }
            Time.timeScale *= 0.983f;
        }
        if (!GameManager.Instance.isSlowing)
        {
            Time.timeScale = 0;
        }
    }

    public override void Init()
    {
        // Button listeners are added only once; the state-dependent visibility below runs on every
        // Init call.
        if (hasInit == false)
        {
            hasInit = true;

            animator = this.GetComponent<Animator>();
            animator.SetTrigger(ResetName);

            view = this.GetComponent<NoviceGuidanceView>();
            view.InitView();

            if (view.BugButton != null)
            {
                AddButton(view.BugButton, () =>
                {
                    PlayClickAudio();

                    if (UIManager.Instance != null)
                    {
                        UIManager.Instance.NoviceGuidanceBuyClick(view.BugButton);
                    }
                });
            }
            if (view.ChangeRightButton != null)
            {
                AddButton(view.ChangeRightButton, () =>
                {
                    PlayClickAudio();

                    if (UIManager.Instance != null)
                    {
                        UIManager.Instance.ChangeLeftButtonClick();
                    }
                });
            }

            // Every level-up button forwards view.LevelUpButton[0] to UIManager, whichever one was
            // pressed.
            if (view.LevelUpButton.Length > 0)
            {
                for (int i = 0; i < view.LevelUpButton.Length; ++i)
                {
                    AddButton(view.LevelUpButton[i], () =>
                    {
                        PlayClickAudio();

                        if (UIManager.Instance != null)
                        {
                            UIManager.Instance.NoviceGuidanceLevelUpClick(view.LevelUpButton[0]);
                        }
                    });
                }

            }
            if (view.StartGameButton != null)
            {
                AddButton(view.StartGameButton, () =>
                {
                    PlayClickAudio();

                    // The guidance manager is notified before UIManager handles the click.
                    NoviceGuidanceManager.Instance.StartGameEnd();

                    if (UIManager.Instance != null)
                    {
                        UIManager.Instance.NoviceGuidanceStartButtonClick(view.StartGameButton);
                    }
                   
                });
            }
        }

        // Both branches check only StartGameButton before touching the mask, buy, start-game and
        // change-side objects.
        if (currState == NoviceGuidanceState.START_GAME)
        {
            if (view.StartGameButton != null)
            {
                view.MaskImage.SetActive(false);
                view.BugImage.gameObject.SetActive(false);
                view.BugButton.gameObject.SetActive(false);
                HideLevelUp();
                view.StartGameImage.gameObject.SetActive(true);
                view.StartGameButton.gameObject.SetActive(true);
            }
        }
        else if (currState == NoviceGuidanceState.CHANGE_LEFT)
        {
            if (view.StartGameButton != null)
            {
                view.MaskImage.SetActive(false);
                view.BugImage.gameObject.SetActive(false);
                view.BugButton.gameObject.SetActive(false);
                HideLevelUp();
                view.StartGameImage.gameObject.SetActive(false);
                view.StartGameButton.gameObject.SetActive(false);
                view.ChangeRightButton.SetActive(true);
                view.ChangeRightImage.SetActive(true);
            }
        }

        view.TouchImage.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps every circle transform pinned to CirclesPoint each frame.
        foreach (Transform tran in view.Circles)
        {
            tran.position = view.CirclesPoint.position;
        }
        switch (currState)
        {
            case NoviceGuidanceState.FAST_SHOOT:
                // Searches for the nearest enemy to the player with a range of 1000 until one is
                // found; if none is found, the frame's positioning is skipped.
                if (targetZombie == null)
                {
                    targetZombie = EnemyManager.Instance.FindNearlyEnemy(GameUIManager.Instance.player.transform.position, 1000);
                }

                if (targetZombie == null)
                {
                    Debug.Log("???");
                    return;
                }
                Vector3 tar = targetZombie.HeadPoint.position;
                view.TargetImageTransform.position = tar;
                Vector3 shootDir = (targetZombie.HeadPoint.position - GameUIManager.Instance.player.GetShootStartPoint()).normalized;
                Vector3 xPos = RoutePointManager.Instance.GetPoint(RoutePointType.NGPoint,0).transform.position;
                // Places the hand where the line from the shoot start point through the enemy's
                // head crosses the vertical at route point 0's x. For example, head at (10,5) with
                // direction (1,0.5) and x = 0 gives y = 0.5*(0-10)/1 + 5 = 0.
                view.TouchImage.transform.position = new Vector3(xPos.x, shootDir.y * (xPos.x - tar.x) / shootDir.x + tar.y, tar.z);
                // The step ends as soon as the aimed-at enemy dies; on later frames targetZombie
                // still refers to it.
                if (targetZombie.IsDeath)
                {
                    NoviceGuidanceManager.Instance.FastShootEnd();

                }
                break;
            case NoviceGuidanceState.START_GAME:
                // Refreshes the start-game label from UIManager every frame while this step is
                // active.
                view.StartGameText.GetComponent<Text>().text = UIManager.Instance.GetMapText();

                break;
            default:
                break;
        }
    }

    public void SetLevelUpIndex(int index)
    {
        levelUpIndex = index;
    }



    /// <summary>
    /// Moves the touch marker to the anchor for the current step. step matters only for TAP_PROP,
    /// where 1 selects route point 2 and 2 selects route point 3; any other value leaves the marker
    /// where it was.
    /// </summary>
    public void SetPos(int step = 1)
    {
        switch (currState)
        {
            case NoviceGuidanceState.FAST_SHOOT:
                view.TargetImageTransform.gameObject.SetActive(true);
                this.targetZombie = null;
                targetZombie = EnemyManager.Instance.FindNearlyEnemy(GameUIManager.Instance.player.transform.position, 1000);
                break;
            case NoviceGuidanceState.TAP_PROP:
                if (step == 1)
                {
                    view.TouchImage.transform.position = RoutePointManager.Instance.GetPoint(RoutePointType.NGPoint, 2).transform.position;
                }
                else if (step == 2)
                {
                    view.TouchImage.transform.position = RoutePointManager.Instance.GetPoint(RoutePointType.NGPoint, 3).transform.position;
                }
                break;
            case NoviceGuidanceState.TAP_PROP2:
                view.TouchImage.transform.position = RoutePointManager.Instance.GetPoint(RoutePointType.NGPoint, 4).transform.position;
                break;
            case NoviceGuidanceState.LEVEL_UP:
                // Relies on SetLevelUpIndex having been called with a valid index for this step.
                view.TouchImage.transform.position = view.LevelUpPoint[levelUpIndex].position;
                break;
            case NoviceGuidanceState.BUY_GUN:
                view.TouchImage.transform.position = view.BuyPoint.position;
                break;
            case NoviceGuidanceState.START_GAME:
                view.TouchImage.transform.position = view.StartPoint.position;
                break;
            case NoviceGuidanceState.CHANGE_LEFT:
                view.TouchImage.transform.position = view.ChangeRightPoint.position;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only sets the bool to true; nothing here sets it back, apart from the reset trigger fired in
    /// Init.
    /// </summary>
    public void PlayAnima(string name)
    {
        if (animator != null)
        {
            animator.SetBool(name, true);
        }
    }
    /// <summary>
    /// Calls Init first if the view is not yet assigned, so it can be used before Start has run.
    /// </summary>
    public void HideStartNG()
    {
        if(view == null)
        {
            Init();
        }
        view.StartGameImage.gameObject.SetActive(false);
        view.StartGameButton.gameObject.SetActive(false);
    }
    /// <summary>
    /// Reveals the panel for the current step, hiding the others, and puts its button into the
    /// clicked state; HandTouchEnd undoes the clicked state.
    /// </summary>
    void HandTouchStart()
    {
        if (currState == NoviceGuidanceState.BUY_GUN)
        {
            if (view.BugButton != null)
            {
                view.MaskImage.SetActive(true);
                view.BugImage.gameObject.SetActive(true);
                view.BugButton.gameObject.SetActive(true);
                HideLevelUp();
                view.StartGameImage.gameObject.SetActive(false);
                view.StartGameButton.gameObject.SetActive(false);
                SetButtonClick(view.BugButton);
            }
        }
        else if (currState == NoviceGuidanceState.LEVEL_UP)
        {
            if (view.LevelUpButton != null)
            {
                view.MaskImage.SetActive(false);
                view.BugImage.gameObject.SetActive(false);
                view.BugButton.gameObject.SetActive(false);
                HideLevelUp();
                // Shows only the level-up image and button chosen by levelUpIndex, after
                // HideLevelUp has cleared all of them.
                view.LevelUpImage[levelUpIndex].gameObject.SetActive(true);
                view.LevelUpButton[levelUpIndex].gameObject.SetActive(true);
                view.StartGameImage.gameObject.SetActive(false);
                view.StartGameButton.gameObject.SetActive(false);
                SetButtonClick(view.LevelUpButton[levelUpIndex]);
            }
        }
        else if (currState == NoviceGuidanceState.START_GAME)
        {
            if (view.StartGameButton != null)
            {
                SetButtonClick(view.StartGameButton);
            }
        }

        view.TouchImage.SetActive(true);
    }

    /// <summary>
    /// Returns the step's button to the unclicked state and hides every level-up element, including
    /// in the buy and start steps.
    /// </summary>
    void HandTouchEnd()
    {
        if (currState == NoviceGuidanceState.BUY_GUN)
        {
            if (view.BugButton != null)
            {
                HideLevelUp();
                SetButtonUnclick(view.BugButton);
            }
        }
        else if (currState == NoviceGuidanceState.LEVEL_UP)
        {
            if (view.LevelUpButton != null)
            {
                HideLevelUp();
                SetButtonUnclick(view.LevelUpButton[levelUpIndex]);
            }
        }
        else if (currState == NoviceGuidanceState.START_GAME)
        {
            if (view.StartGameButton != null)
            {
                HideLevelUp();
                SetButtonUnclick(view.StartGameButton);
            }
        }
    }

    public void HideLevelUp()
    {
        // Does nothing while the view is not assigned, so it can be called from Init's state
        // branches.
        if (view != null && view.LevelUpButton != null)
        {
            foreach (GameObject image in view.LevelUpImage)
            {
                image.gameObject.SetActive(false);
            }
            foreach (GameObject button in view.LevelUpButton)
            {
                button.gameObject.SetActive(false);
            }
        }
    }
}
