/*
 * Holds one weapon's showcase parts: images, fire sound, flash images and sprites, the shell and
 * bullet objects, and the arrays of start and target points for shells and bullets. InitView is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponShowView : MenuViewBase
{
    public WeaponType ShowWeaponType;

    public Image WeaponImage;
    public Image WeaponImageBG;
    public float StartWraponBGAlpha = 1;

    public AudioSource FireSound;
    public Image[] Flash;
    public Sprite[] FlashSprites;

    public GameObject Shell;
    public GameObject Bullet;
    public Transform[] ShellStartPoint;
    public Transform[] ShellTarget;
    public Transform[] BulletStartPoint;
    public Transform[] BulletTarget;

    public override void InitView()
    {
    }
}
