/*
 * Links a survivor car's visuals to a survivor found by TargetIndex. It subscribes to the
 * survivor's hit and win events: hits update the HP bar, play sounds and tint the clips, and a win
 * drives the car away. Hit tints fade back frame by frame in Update. Subscriptions are made in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using OBTETIA.Util;

public class SurvivorCar : MonoBehaviour
{
    public int TargetIndex;
    public SpriteRenderer[] Clips;
    bool isHitting;
    public bool needLockHP;
    public Transform Slider;
    public SpriteRenderer ColorSlider;

    public Animator animator;
    public GameObject VinPart;
    public Transform VinFollowPoint;

    public SurvivorBase Owner;

    public Collider2D PlaneCollider;

    AudioSource carIdleSource;

    public bool HasAnima;

    public GameObject CarHitListener;

    AudioSource hitAudio;
    AudioSource deathAudio;

    private string BeHitName = "BeHit";
    private string IdleName = "Idle";
    private string MoveInName = "MoveIn";
    private string MoveOutName = "MoveOut";
    private string MoveBackName = "MoveBack";

    private float reduceRate = 0.05f;

    void Awake()
    {
        if (animator != null)
        {
            SurvivorCarListener listener = animator.gameObject.AddComponent<SurvivorCarListener>();
            listener.SetOwner(this);
        }
    }

    void Start()
    {
        // Owner must exist for TargetIndex, since every handler and OnDestroy use it.
        Owner = SurvivorMananger.Instance.GetSurvivorByIndex(TargetIndex);

        // With no slider assigned, the owner's bars are used and their parent is shown.
        if (Slider == null)
        {
            Slider = Owner.GetSlider();
            ColorSlider = Owner.GetColorSlider();
            Slider.transform.parent.transform.gameObject.SetActive(true);
        }
        Owner.HitHandler += OnHit;
        Owner.WinHandler += GetWin;

        if (CarHitListener != null)
        {
            SurvivorHitListener listener = CarHitListener.gameObject.AddComponent<SurvivorHitListener>();

            listener.SetSurvivorOwner(Owner);
        }

        PlayCarAccelerate();
    }

    /// <summary>
    /// After a hit, green and blue rise by 0.05 per frame until clip 0's green reaches 1. From the
    /// 0.1 tint that takes 18 frames.
    /// </summary>
    void Update()
    {
        if (isHitting)
        {
            for (int i = 0; i < Clips.Length; i++)
            {
                Clips[i].color = new Color(Clips[i].color.r, Clips[i].color.g + reduceRate, Clips[i].color.b + reduceRate, Clips[i].color.a);
            }
            if (Clips.Length > 0)
            {
                if (Clips[0].color.g >= 1)
                {
                    isHitting = false;
                }
            }
        }
    }


    public void PlayCarAccelerate()
    {
        if (HasAnima)
        {
            MyAudioManager.Instance.Play(AudioName.CarAcceleratesName, transform.position, false, false);
        }
    }

    public void StopPlayCarIdle()
    {
        if (carIdleSource != null)
        {
            carIdleSource.enabled = false;
        }
    }

    /// <summary>
    /// On arrival, the vin part is hidden and the survivors are shown at VinFollowPoint. The idle
    /// sound source is kept so StopPlayCarIdle can turn it off.
    /// </summary>
    public void PlayCarIdle()
    {
        if (HasAnima)
        {
            VinPart.SetActive(false);
            SurvivorMananger.Instance.SetSurvivorsActive(true);
            SurvivorMananger.Instance.SetSurvivorPos(VinFollowPoint);
            carIdleSource = MyAudioManager.Instance.Play(AudioName.CarEngineIdleName, transform.position, false, true);
        }
    }

    public void PlayCarStartsStopsName()
    {
        MyAudioManager.Instance.Play(AudioName.CarStartsStopsName, transform.position, false, false);
    }

    /// <summary>
    /// Runs only for animated cars when the game is not yet won. It restores the vin part, hides
    /// the survivors and plays the drive-away trigger.
    /// </summary>
    public void GetWin(object sender, PlayerEventArgs e)
    {
        if (HasAnima && !UnityAllScenesSingleton<GameManager>.Instance.isWin)
        {
            if (VinPart != null)
            {
                VinPart.SetActive(true);
            }
            SurvivorMananger.Instance.SetSurvivorsActive(false);
            StopPlayCarIdle();
            PlayCarAccelerate();
            if (PlaneCollider != null)
            {
                PlaneCollider.enabled = false;
            }
            if (animator != null)
            {
                animator.SetTrigger(MoveBackName);
            }
        }
    }

    public void OnHit(object sender, PlayerEventArgs e)
    {
        // Locked cars never drop below half HP. A hit reporting 0.3 is raised to 0.5 on both the
        // owner and the event, so the bar shows 0.5.
        if (needLockHP && e.HpPercent <= 0.5f)
        {
            Owner.SetHPPercent(0.5f);
            e.HpPercent = 0.5f;
        }
        if (animator != null)
        {
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.MetalBeHit, 3), transform, 0.25f, 0.65f, false, false);
            animator.SetTrigger(BeHitName);
        }
        else
        {
            if (!Owner.IsDeath)
            {
                // Sources are reused, and a new clip plays only if the previous one has finished,
                // so rapid hits do not stack sounds.
                if (hitAudio == null)
                {
                    hitAudio = MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.SurvivorHit), transform, false, false);
                }
                else if (!hitAudio.isPlaying)
                {
                    hitAudio.clip = MyAudioManager.Instance.GetClip(AudioName.GetAudioByIndex(AudioName.SurvivorHit));
                    hitAudio.Play();
                }
            }
            else
            {
                if (deathAudio == null)
                {
                    deathAudio = MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.SurvivorDeath), transform, false, false);
                }
                else if (!deathAudio.isPlaying)
                {
                    deathAudio.clip = MyAudioManager.Instance.GetClip(AudioName.GetAudioByIndex(AudioName.SurvivorDeath));
                    deathAudio.Play();
                }
            }
        }
        ChangeHpBar(e.HpPercent);

        // Only cars without animation are tinted red. isHitting is still set, so Update raises the
        // colours either way.
        if (!HasAnima)
        {
            for (int i = 0; i < Clips.Length; i++)
            {
                Clips[i].color = new Color(Clips[i].color.r, 0.1f, 0.1f, Clips[i].color.a);
            }
        }
        isHitting = true;
    }

    /// <summary>
    /// The bar's x scale equals the HP fraction. Above 0.25 it uses the healthy colour and at or
    /// below 0.25 the unhealthy one.
    /// </summary>
    private void ChangeHpBar(float hpPercent)
    {
        Slider.localScale = new Vector3(hpPercent, Slider.localScale.y, Slider.localScale.z);
        if (hpPercent > 0.25f)
        {
            ColorSlider.color = Tools.HexToColor(DataManager.HEALTH_HPBAR_COLOR);
        }
        else
        {
            ColorSlider.color = Tools.HexToColor(DataManager.UNHEALTH_HPBAR_COLOR);
        }
    }

    void OnDestroy()
    {
        Owner.HitHandler -= OnHit;
        Owner.WinHandler -= GetWin;
    }
}
