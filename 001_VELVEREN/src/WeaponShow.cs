/*
 * Drives one weapon card of the carousel. The first Init caches the Animator and WeaponShowView,
 * and WeaponShowCircle.ReflashUI writes the colour properties each frame to fade and grey the
 * card. Fire spawns a flash, a bullet and a shell; the spawned objects go into allGos so SkipToEnd
 * can destroy them early, besides each one's timed Destroy. Every member uses the cached view or
 * animator, so Init must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponShow : MenuBase
{
    private WeaponShowView view;
    private Animator animator;
    private int totalShootCount = 0;
    private List<GameObject> allGos;
    private string skipToEndName = "SkipToEnd";

    public void SetAnimatorEnable(bool enabled)
    {
        animator.enabled = enabled;
    }

    #region Animation

    /// <summary>
    /// Color is a struct returned by value, so the setter rebuilds it with the old RGB and the new
    /// alpha.
    /// </summary>
    public float ImageColorAlpha
    {
        get
        {
            return view.WeaponImage.color.a;
        }
        set
        {
            view.WeaponImage.color = new Color(view.WeaponImage.color.r, view.WeaponImage.color.g, view.WeaponImage.color.b, value);
        }
    }

    /// <summary>
    /// The getter reads red only, but the setter writes the value to red, green and blue, making it
    /// a grey level: 0.5 gives mid grey at the current alpha.
    /// </summary>
    public float ImageColorR
    {
        get
        {
            return view.WeaponImage.color.r;
        }
        set
        {
            view.WeaponImage.color = new Color(value, value, value, view.WeaponImage.color.a);
        }
    }


    public float ImageBGColorAlpha
    {
        get
        {
            return view.WeaponImageBG.color.a;
        }
        set
        {
            view.WeaponImageBG.color = new Color(view.WeaponImageBG.color.r, view.WeaponImageBG.color.g, view.WeaponImageBG.color.b, value);
        }
    }

    public float ImageBGColorStartAlpha
    {
        get
        {
            return view.StartWraponBGAlpha;
        }
    }
    #endregion

    public WeaponType Type
    {
        get
        {
            return view.ShowWeaponType;
        }
    }

    /// <summary>
    /// Components are cached once, but the hiding below runs on every call, so a repeated Init
    /// hides the card until ShowImages runs again.
    /// </summary>
    public override void Init()
    {
        if (!hasInit)
        {
            hasInit = true;
            allGos = new List<GameObject>();
            animator = GetComponent<Animator>();
            view = GetComponent<WeaponShowView>();
            view.InitView();
        }
        //默认不显示图片
        view.WeaponImage.enabled = false;
        view.WeaponImageBG.enabled = false;
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    public void ShowImages()
    {
        // WeaponShowCircle.ReflashUI calls this for every card each frame, so Init's hiding lasts
        // only until the next carousel update.
        if (view.WeaponImage != null)
        {
            view.WeaponImage.enabled = true;
            view.WeaponImageBG.enabled = true;
        }
    }

    /// <summary>
    /// Objects already removed by their timed Destroy compare equal to null and are skipped before
    /// the list is emptied.
    /// </summary>
    public void SkipToEnd()
    {
        animator.SetTrigger("end");
        Unflash();

        for (int i = 0; i < allGos.Count; i++)
        {
            if (allGos[i] != null)
            {
                GameObject.Destroy(allGos[i]);
            }
        }
        allGos.Clear();
    }

    public void SetNullNameTrigger()
    {
        Unflash();
    }

    public void OnChooseButtonClick()
    {
    }
    //index=0是第一个枪口，1是第二个（双枪）
    private void Fire(int index = 1)
    {
        // The index must be valid in Flash, BulletStartPoint, BulletTarget, ShellStartPoint and
        // ShellTarget.
        totalShootCount++;
        CreateBullet(index);
        CreateShell(index);
        FlashFireImagePlay(index);
        view.FireSound.Play();
    }

    private void Unflash()
    {
        view.Flash[0].gameObject.SetActive(false);
    }

    private void UnFlashSecond()
    {
        if(view.ShowWeaponType == WeaponType.Pistol45s)
        {
            view.Flash[1].gameObject.SetActive(false);
        }
    }

    private void FlashFireImagePlay(int index)
    {
        view.Flash[index].gameObject.SetActive(true);

        // Without an Animator, a random FlashSprites entry is shown. The int overload of
        // Random.Range excludes its maximum, so indices 0 to Length-1 can come up.
        if (view.Flash[index].GetComponent<Animator>() == null)
        {
            view.Flash[index].sprite = view.FlashSprites[Random.Range(0, view.FlashSprites.Length)];
        }
        else
        {
            view.Flash[index].GetComponent<Animator>().SetTrigger("play");
        }
    }

    private void CreateShell(int index)
    {
        GameObject shell = Instantiate(view.Shell);
        shell.SetActive(true);
        shell.transform.parent = view.Shell.transform.parent;
        shell.transform.position = view.ShellStartPoint[index].position;
        shell.transform.rotation = view.ShellStartPoint[index].rotation;
        var shellRotateAngle = Random.Range(-50f, 50f);
        shell.transform.rotation = shell.transform.rotation * Quaternion.Euler(new UnityEngine.Vector3(0, 0, shellRotateAngle));
        // The first term is scaled by 0, so the force is horizontal: a random -100 to 100 times
        // the start-to-target distance. For example, a distance of 1.5 and a roll of 40 give (60,
        // 0, 0).
        shell.GetComponent<Rigidbody2D>().AddForce((view.ShellStartPoint[index].position - view.ShellTarget[index].position) * 0
            + new UnityEngine.Vector3(Random.Range(-100f, 100f) * UnityEngine.Vector2.Distance(view.ShellStartPoint[index].position, view.ShellTarget[index].position), 0, 0));

        shell.AddComponent<WeaponShowShell>().StartMove(shellRotateAngle);
        allGos.Add(shell);
        Destroy(shell, 2f);
    }

    private void CreateBullet(int index)
    {
        
        var bulletStartWorldPos = view.BulletStartPoint[index].position;

        //旋转
        
        UnityEngine.Vector3 directionToTarget = view.BulletTarget[index].position - view.BulletStartPoint[index].position;
        // Local +X is aimed at BulletTarget. A roll about originalHitUpDir, where that aim sends
        // local +Z, is then added; its angle lies between world up and world up with its
        // originalHitUpDir part removed.
        UnityEngine.Quaternion toDirectionRotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.right, directionToTarget);
        
        //旋转方向
        UnityEngine.Vector3 originalHitUpDir = toDirectionRotation * UnityEngine.Vector3.forward;
        UnityEngine.Vector3 worldUp = UnityEngine.Vector3.up;
        float upProjection = UnityEngine.Vector3.Dot(originalHitUpDir, worldUp);
        UnityEngine.Vector3 noX = worldUp - originalHitUpDir * upProjection;
        
        noX.Normalize();
        float dotValue = UnityEngine.Vector3.Dot(noX, worldUp);
        float toAngle = UnityEngine.Mathf.Acos(dotValue) * Mathf.Rad2Deg;
        // Example: a target straight to the right makes toDirectionRotation the identity,
        // originalHitUpDir world forward and noX world up, so the roll is 0 degrees.
        UnityEngine.Quaternion angleAxis = UnityEngine.Quaternion.AngleAxis(toAngle, originalHitUpDir);
        UnityEngine.Quaternion directionUpRotation = angleAxis * toDirectionRotation;
        

        //创建
        GameObject bullet = Instantiate(view.Bullet);
        bullet.transform.parent = view.Bullet.transform.parent;
        bullet.SetActive(true);
        bullet.transform.position = bulletStartWorldPos;
        bullet.transform.rotation = directionUpRotation;

        //移动
        bullet.AddComponent<WeaponShowBullet>().StartMove(3000f);
        allGos.Add(bullet);
        Destroy(bullet, 1.5f);
    }
}
