/*
 * Pointer-press component for UGUI buttons. It raises UnityEvents for down, held (every frame),
 * up, exit, and a long press after durationThreshold seconds. With an ImageButtonView and a target
 * Image, it swaps to ClickImage while pressed and restores the starting sprite on release or exit.
 * It also fires a "shake" animator trigger at jittered intervals in unscaled time. onPointDown and
 * the pressed sprite are delivered from Update through isPointerTrigger rather than inside
 * OnPointerDown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events; // Required when using Events.
using UnityEngine.EventSystems; // Required when using Event data.

public class UGUIPressEventTrigger : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [Tooltip("How long must pointer be down on this object to trigger a long press")]
    public float durationThreshold = 1.0f;

    /// <summary>
    /// True only when an ImageButtonView with a usable target Image exists; all sprite swaps depend
    /// on it.
    /// </summary>
    private bool NeedChange = false ;

    public UnityEvent onLongPress = new UnityEvent();
    public UnityEvent onPointPressing = new UnityEvent();
    public UnityEvent onPointDown = new UnityEvent();
    public UnityEvent onPointUp = new UnityEvent();
    public UnityEvent onPointExit = new UnityEvent();

    private bool isPointerDown = false;
    private bool longPressTriggered = false;
    private bool isPointerTrigger = false;
    private bool isPointerUp = false;
    private bool isPointerExit = false;

    /// <summary>
    /// While false, pointer events only clear isForce and change nothing else.
    /// </summary>
    private bool clickable = true;


    private float timePressStarted;

    ImageButtonView view;

    Sprite startImage;
    /// <summary>
    /// Set by SetButtonClick to hold the pressed look; any pointer event clears it.
    /// </summary>
    bool isForce = false;

    string buttonShakeName = "shake";
    Animator buttonAniamtor;

    protected override void Awake()
    {
        view = GetComponent<ImageButtonView>();
        if (view == null)
        {
            NeedChange = false;
        }
        else
        {
            NeedChange = true;
            if(view.TargetImage==null)
            {
                view.TargetImage = GetComponent<Image>();
            }
            if(view.TargetImage!=null)
            {
                startImage = view.TargetImage.sprite;
            }
            else
            {
                NeedChange = false;
            }
        }

        buttonAniamtor = gameObject.GetComponent<Animator>();
        if(buttonAniamtor==null)
        {
            // Buttons without an Animator get one here, with a controller loaded from Resources.
            buttonAniamtor = gameObject.AddComponent<Animator>();
            buttonAniamtor.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(DataManager.ButtonAniamtorPath);
        }
        if(view!=null)
        {
            if(view.NeedShake)
            {
                buttonAniamtor.updateMode = AnimatorUpdateMode.UnscaledTime;
                this.gameObject.name = DataManager.NormalButtonName;
                // The first wait is shorter than later ones: ShakeInvoke 5 and ShakeFloat 1 give
                // 1–2 s plus −1..1, while later waits are 5 ± 1 s.
                nextShake = Random.Range(0.2f, 0.4f)* view.ShakeInvoke + Random.Range(-view.ShakeFloat, view.ShakeFloat);
                shakeTimer = 0;
            }
           
        }
    }

    public void SetClickable(bool clickable)
    {
        this.clickable = clickable;
    }

    float shakeTimer;
    float nextShake;
    void Update()
    {
        if(view!=null&&view.NeedShake)
        {
            // Unscaled time keeps buttons shaking while timeScale is 0, matching the animator's
            // UnscaledTime mode.
            shakeTimer += Time.unscaledDeltaTime;
            if(shakeTimer>=nextShake)
            {
                buttonAniamtor.SetTrigger(buttonShakeName);
                shakeTimer = 0;
                nextShake = view.ShakeInvoke + Random.Range(-view.ShakeFloat, view.ShakeFloat);
            }
        }
        if (isPointerDown && !longPressTriggered)
        {
            // Uses scaled Time.time, so a long press cannot trigger while timeScale is 0.
            if (Time.time - timePressStarted > durationThreshold)
            {
                longPressTriggered = true;
                onLongPress.Invoke();
            }
        }
        if(isPointerDown)
        {
            onPointPressing.Invoke();
        }

        if (isPointerTrigger)
        {
            if (NeedChange&&!isForce)
            {
                view.TargetImage.sprite = view.ClickImage;
                view.TargetImage.SetNativeSize();
            }
            onPointDown.Invoke();
            isPointerTrigger = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isForce = false;
        if (clickable)
        {
            isPointerExit = false;
            timePressStarted = Time.time;
            isPointerUp = false;
            isPointerDown = true;
            isPointerTrigger = true;
            longPressTriggered = false;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isForce = false;
        if(clickable)
        {
            isPointerDown = false;
            isPointerUp = true;
            isPointerTrigger = false;

            // isPointerUp was just set, so this reduces to !isPointerExit: releasing after leaving
            // the button fires no onPointUp.
            if (isPointerUp && !isPointerExit)
            {
                if (NeedChange )
                {
                    view.TargetImage.sprite = startImage;
                    view.TargetImage.SetNativeSize();
                }
                onPointUp.Invoke();
                isPointerUp = false;
            }

        }
    }

    /// <summary>
    /// Leaving cancels the press and restores the sprite; onPointExit fires even when no press was
    /// in progress.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        isForce = false;
        if(clickable)
        {
            isPointerExit = true;
            isPointerDown = false;
            isPointerUp = false;
            isPointerTrigger = false;
            if( NeedChange)
            {
                view.TargetImage.sprite = startImage;
                view.TargetImage.SetNativeSize();
            }
            onPointExit.Invoke();
        }
    }

    public void SetButtonClick()
    {
        // Ignored during a live press so the forced look does not fight the real one.
        if (isPointerDown) return;
        if (this.GetComponent<ImageButtonView>() != null)
        {
            isForce = true;
            view.TargetImage.sprite = view.ClickImage;
            view.TargetImage.SetNativeSize();
        }
    }

    public void SetButtonUnclick()
    {
        if (isPointerDown) return;
        if (this.GetComponent<ImageButtonView>() != null&&view!=null)
        {
            isForce = false;
            view.TargetImage.sprite = startImage;
            view.TargetImage.SetNativeSize();
        }
    }
    
}
