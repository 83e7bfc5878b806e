/*
 * Controls the player survivor. Each unpaused Update reads touch, joystick, bar or drag input
 * according to the chosen InputType and turns it into an aim angle around the current weapon's
 * pivot. SetAim then clamps that angle and writes the animator's "up" blend value and attack flag;
 * while nothing is pressed, SetAimLineAndUp holds the last angle instead. Shots, shell and
 * magazine drops and reload bookkeeping live in methods under the Animation Event region, which
 * are invoked from outside this class and gated by canShot, shootTimer and the reload bool. Init
 * must run first: it picks the two WeaponData entries and the level list, then calls SetWeapon,
 * which SwapWeapon and Reload also go through. Per-weapon aim and spread values round-trip through
 * the test fields, which Update copies back every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using OBTETIA.Util;

/// <summary>
/// Player-controlled survivor holding one active and one holstered weapon. Weapon-specific arrays
/// (weapons, ShootWeightPoints, bullet, shell, cartridges and the renderer and sprite arrays) are
/// all indexed by weaponIndex, so they must line up with the WeaponType numbering minus one.
/// </summary>
public class Player : SurvivorBase
{
    /// <summary>
    /// Offset added to "up". SetWeapon writes the weapon's aimAddValue here, and Update copies it
    /// back each frame, so editing this field at run time changes the aim offset until the next
    /// SetWeapon.
    /// </summary>
    public float testAdd;
    /// <summary>
    /// Scale applied to the angle term of "up", with the same round trip as testAdd: SetWeapon
    /// fills it, and Update copies it into aimCompensateValue every frame.
    /// </summary>
    public float testRate = 1;
    /// <summary>
    /// Drives everything visible. Each weapon has its own bool parameter, "up" is a float blend,
    /// and hit and death are triggers.
    /// </summary>
    public Animator _animator;
    #region Animation
    /// <summary>
    /// Animator parameter names. The strings must match the controller's parameters exactly, or
    /// SetBool, SetFloat and SetTrigger have nothing to act on.
    /// </summary>
    private string UpName = "up";
    private string SpreadName = "spread";
    private string AttName = "attack";
    private string IdleName = "idle";
    private string ReloadName = "reload";
    private string BeHitName = "beHit";
    private string BeHitWhenIdleName = "beHitWhenIdle";
    private string DeathName = "die3";

    /// <summary>
    /// Names of the per-weapon animator bools. SetWeapon copies one of these into weapongName;
    /// several weapons share the same parameter string and therefore the same animator state.
    /// </summary>
    private string PistolName = "pistol";
    private string PistolsName = "pistols";
    private string SpasName = "spas";
    private string AK47Name = "ak47";
    private string MG42Name = "mg42";
    private string M4A1Name = "ak47";
    private string ScarlName = "ak47";
    private string AUGName = "aug";
    private string K98Name = "mauserRifle";
    private string RocketLauncherName = "rocketLauncher";
    private string GrenadeLauncherName = "grenadeLauncher";
    private string FlamethrowerName = "flamethrower";
    private string TommyGunName = "tommyGun";
    private string SchmeisserlName = "schmeisser";
    private string MauserName = "mauser";

    /// <summary>
    /// Set by Fire to true for a normal shot and false for the left-hand pistol shot that
    /// FireSecond triggers.
    /// </summary>
    private string SecondWeaponName = "secondWeapon";
    #endregion
    /// <summary>
    /// Zero-based slot of the active weapon. Comparisons with WeaponType always add 1, so
    /// WeaponType value N lives at array index N-1.
    /// </summary>
    private int weaponIndex = 1;
    private int secondWeaponIndex = 1;
    /// <summary>
    /// Passed to every bullet's Init along with speed, damage and bullet type.
    /// </summary>
    private float headShotRate = 1;
    /// <summary>
    /// Animator speed used while attacking. SetAim applies it only on the path where the weapon
    /// needs reloading and still has rounds.
    /// </summary>
    private float shootSpeed = 1;
    /// <summary>
    /// Aim blend value sent to the animator, always clamped to the range 0.01 to 0.49. The value
    /// 0.25 is the level pose (angle 180).
    /// </summary>
    private float up;
    /// <summary>
    /// Pivot of the current weapon. Every aim angle is measured from this point, and it is replaced
    /// whenever SetWeapon runs.
    /// </summary>
    private Transform shootWeightPoint;
    public Transform AimPointer;
    public Transform AimLine;
    private Transform shootPoint;
    private Transform shootTargetPoint;
    private GameObject flashImage;
    /// <summary>
    /// each weapon has a rotate point
    /// </summary>
    public Transform[] ShootWeightPoints;
    /// <summary>
    /// bullet prefabs
    /// </summary>
    public GameObject[] bullet;
    /// <summary>
    /// Casing prefabs indexed by weaponIndex. CreateShell uses the active weapon's slot even when
    /// it ejects from weapons[0].
    /// </summary>
    public GameObject[] shell;
    private Transform shellPoint;
    private Transform shellTarget;
    /// <summary>
    /// Weapon objects indexed by weaponIndex. weapons[0] doubles as the second gun when the
    /// dual-pistol weapon is active, so SetWeapon also toggles it.
    /// </summary>
    public GameObject[] weapons;

    /// <summary>
    /// Default spawn transform for CreateCartridge when it is given no transform. It is looked up
    /// by name on the active weapon.
    /// </summary>
    private Transform cartridgePoint;
    public GameObject[] cartridges;
    /// <summary>
    /// Use when the replaces player character model
    /// </summary>
    public bool NeedRestRenderer;
    public Sprite[] ClipTexture;
    public Sprite[] GunBodyTexture;
    public SpriteRenderer[] GunBodyRenderer;
    public SpriteRenderer[] ClipRenderer;
    public SpriteRenderer[] AnimaClipRenderer;

    public Transform GrenadePoint;
    public GameObject GrenadePrefab;
    public Transform GrenadeShellPoint;
    public Transform GrenadeDirct;
    public GameObject GrenadeShellPrefab;
    public GameObject GrenadeFlask;


    public int GrenadeCount;
    public int TotalCount;

    /// <summary>
    /// Clone of the weapon's muzzle flash object. SetWeapon destroys and recreates it for each
    /// weapon, and the shot, stop and second-flash methods all act on this single instance.
    /// </summary>
    private GameObject currFlashPoint;
    /// <summary>
    /// Paired with unFlashTimer. Fire and SetAim reset the timer to 0, and Update stops the flash
    /// once input is released and the timer exceeds two frames' worth of deltaTime.
    /// </summary>
    private bool unFlashTrigger;
    private float unFlashTimer = 0;
    private float aimSpeed;
    /// <summary>
    /// Last value written to the animator's "up" float.
    /// </summary>
    private float currAimUp;

    public GameObject ReplayPointer;

    /// <summary>
    /// Animator bool of the active weapon. It must be cleared before SetWeapon reassigns it,
    /// otherwise two weapon states stay on.
    /// </summary>
    private string weapongName;
    /// <summary>
    /// Magazine capacity of the active weapon, including the level bonus and the 50% increase
    /// applied in SetWeapon.
    /// </summary>
    private int totalBalletCount;
    /// <summary>
    /// Rounds left in the active magazine. Fire decrements it; ReloadComplete refills it.
    /// </summary>
    private int currBalletCount;
    /// <summary>
    /// Magazine count of the holstered weapon. SwapWeapon exchanges it with currBalletCount.
    /// </summary>
    private int currSecondWeaonBalletCount;
    private WeaponData currWeaponData;
    private WeaponData secondWeaponData;
    /// <summary>
    /// Four upgrade levels, read as [0] damage, which also adds shotgun pellets, [1] shoot speed,
    /// [2] magazine size and [3] reload speed. One list serves both weapons.
    /// </summary>
    private List<int> weaponLevel;
    private BulletType bulletType;
    /// <summary>
    /// Reserve rounds outside the magazine. A data total of 0 or less becomes 9999, and
    /// ReloadComplete then refills without spending reserve.
    /// </summary>
    private int currWeaponAllButtle;
    private int secondWeaponAllButtle;
    /// <summary>
    /// Scale and offset in the "up" formula: up = (angle/360 - 0.25) * aimCompensateValue +
    /// aimAddValue.
    /// </summary>
    private float aimCompensateValue;
    private float aimAddValue;

    /// <summary>
    /// Shake strength per shot. Values of 0.01 or less skip the vibration call.
    /// </summary>
    private float vibrationValue;
    /// <summary>
    /// Animator speed during the reload clip. PlayReloadSound passes its reciprocal to the audio
    /// call.
    /// </summary>
    private float reloadSpeed;

    /// <summary>
    /// False only for the Flamethrower. That turns off automatic reload and the empty-magazine
    /// attack stop, and hides the ammo image.
    /// </summary>
    private bool needReload;

    private string reloadSoundName;
    private string attackSoundName;

    /// <summary>
    /// Minimum seconds between shots. SetWeapon scales it by 0.95 after the switch.
    /// </summary>
    private float shootInvoke;
    /// <summary>
    /// Seconds since the last shot, increased every unpaused frame. SetWeapon sets it to 10, so the
    /// first shot after a switch is never held back.
    /// </summary>
    private float shootTimer;

    /// <summary>
    /// Amount each shot adds to currSpreadRate.
    /// </summary>
    private float spreadAddRate;
    /// <summary>
    /// Current accumulated spread, kept between 0 and spreadRate. It grows in Fire, shrinks while
    /// no input is held, and ReloadComplete resets it to 0.
    /// </summary>
    private float currSpreadRate;
    private float spreadRate;
    private float spreadFunctionA = 1;

    private WeaponSpreadType spreadType;
    /// <summary>
    /// Normal second shoot resume rate
    /// </summary>
    private float spreadResumeRate;

    /// <summary>
    /// Spread deflection as a fraction of a full turn. SetMousePos rotates by seita * 360 degrees,
    /// so 0.005 is 1.8 degrees.
    /// </summary>
    private float seita = 0;
    private float minRotate;  //Unchangeable, bottom touch limit
    private float maxRotate;  //Unchangeable, up touch limit
    private float bulletSpeed;
    private bool canShot;

    private float rotate;
    private float rotateAcc;

    private int currShootCount;

    /// <summary>
    /// Mouse pos prev frame
    /// </summary>
    private Vector2 prevMousePos;
    /// <summary>
    /// For update the Spread of weapon
    /// </summary>
    private float testspreadRate;
    /// <summary>
    /// For update the Spread of weapon
    /// </summary>
    private float testspreadAddRate;
    /// <summary>
    /// Same round trip as the spread fields above: SetWeapon writes these after its scaling, and
    /// Update copies them back each frame.
    /// </summary>
    private float testspreadFunctionA;
    private float testspreadResumeRate;
    /// <summary>
    /// Last aim angle in degrees, after clamping. Bar and distance input add to it, and
    /// SetAimLineAndUp reuses it while nothing is pressed; Init starts it at 180, the level pose.
    /// </summary>
    private float prevRat;
    /// <summary>
    /// Degrees of aim change per pixel in the bar and distance drag modes. At 0.3, a 10-pixel drag
    /// turns the aim 3 degrees.
    /// </summary>
    private float barRate;
    /// <summary>
    /// Scale from finger movement to aim movement in the TouchAndMove modes. At 0.5, a 200-pixel
    /// drag moves the aim 100 pixels.
    /// </summary>
    private float TANDMRate;

    public GameObject RagDollPrefab;
    /// <summary>
    /// Guard so DieEnd spawns the ragdoll only once.
    /// </summary>
    private bool ragOver;

    public Transform HitPoint;
    /// <summary>
    /// Attaches a SurvivorHitListener to HitPoint and points it at this survivor, so hits on that
    /// child object reach this instance.
    /// </summary>
    private void Awake()
    {
        _type = SurvivorType.PLAYEER;

        SurvivorHitListener hitListener = HitPoint.gameObject.AddComponent<SurvivorHitListener>();
        hitListener.SetSurvivorOwner(this);
    }
    /// <summary>
    /// The muzzle transform changes with each SetWeapon, so callers get the current weapon's
    /// muzzle.
    /// </summary>
    public Vector3 GetShootPoint()
    {
        return shootPoint.position;
    }
    public Vector3 GetShootStartPoint()
    {
        return shootWeightPoint.position;
    }
    private void Start()
    {

    }
    /// <summary>
    /// Declared with new rather than override, so a call through a SurvivorBase reference skips
    /// this method. Both paths end in base.GetHit.
    /// </summary>
    public new virtual void GetHit(float damage, DamageType damageType = DamageType.Scratch)
    {
        base.GetHit(damage, damageType);
    }
    /// <summary>
    /// Chooses the hit or death animation from the current hp. SetHpByReplay also calls it directly
    /// after setting hp.
    /// </summary>
    protected override void HitAnima()
    {
        if (_hp <= 0)
        {
            // The death trigger and the weapon-bool clear happen only on the first call at zero
            // hp. The clamp, the flag and the SurvivorDeath report run on every such call.
            if (!_isDeath)
            {
                _animator.SetBool(weapongName, false);
                _animator.SetTrigger(DeathName);
            }
            _hp = 0;
            #region Test && Debug
            OBTETIA_Debug.Log(name + " dead!");
            #endregion
            _isDeath = true;
            SurvivorMananger.Instance.SurvivorDeath(this);
        }
        else
        {
            // No new hit trigger is set while the playing clip's name contains "Hit", so repeated
            // hits don't restart the reaction. With no clip info, the trigger is always set.
            if (_animator.GetCurrentAnimatorClipInfo(0).Length >= 1)
            {
                if (!_animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("Hit"))
                {
                    // BeHit is used while the player is aiming, meaning a touch that isn't on a
                    // selected object named with "Btn"; this is the same test Update uses.
                    // Otherwise BeHitWhenIdle plays.
                    if (InputHelper.touchCount > 0 && (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null || !UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name.Contains("Btn")))
                        _animator.SetTrigger(BeHitName);
                    else
                        _animator.SetTrigger(BeHitWhenIdleName);
                }
            }
            else
            {
                if (InputHelper.touchCount > 0 && (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.name.Contains("Btn")))
                    _animator.SetTrigger(BeHitName);
                else
                    _animator.SetTrigger(BeHitWhenIdleName);
            }
        }
    }
    /// <summary>
    /// Sets up the player at level start. The order matters: base data first, then position, aim
    /// constants and hp, then the weapon choice and level list, and only then SetWeapon, which
    /// reads currWeaponData and weaponLevel.
    /// </summary>
    public override void Init(AW.Protobuf.SurvivorData data)
    {
        base.Init(data);
        GameUIManager.Instance.player = this;

        // Point 1 of the survivor start points places the player; point 1 of the enemy attack
        // points is given this player as its owner.
        Transform point = RoutePointManager.Instance.GetPoint(RoutePointType.SurvivorStartPoint, 1);

        RoutePointManager.Instance.GetPoint(RoutePointType.EnemyAttackPoint, 1).GetComponent<EnemyAttackPoint>().SurvivorOwner = this;

        transform.position = point.position;

        prevRat = 180;
        barRate = 0.3f;
        TANDMRate = 0.5f;

        // Survivor type 4 gets 40 hp and every other type 20. MinHP starts equal to the maximum.
        if (data.type == 4)
            _maxHP = 40f;
        else
            _maxHP = 20f;

        _hp = _maxHP;

        MinHP = _maxHP;
        _beHitTimer = 10;

        minRotate = 1;  //Unchangeable, bottom touch limit
        maxRotate = 179;  //Unchangeable, up touch limit

        shootInvoke = 0f;
        shootTimer = 0;

        aimSpeed = 0.02f;
        currAimUp = 0.25f;

        up = 0.25f;

        // Level type 0 uses the player's chosen weapons and their stored levels, and the chosen
        // IDs are 1-based, hence the minus 1. Only types 0 and 1 assign weaponLevel, which the
        // lines below index.
        if (UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).LevelType == 0)
        {
#region weapon
            weaponIndex = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon - 1;
            secondWeaponIndex = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseSecondWeapon - 1;
            weaponLevel = UnityAllScenesSingleton<GameDataManager>.Instance.GetPlayerWeaponListByID(weaponIndex + 1);
        }
        else if (UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).LevelType == 1)
        {
            // Level type 1 forces slot 11 (WeaponType 12) as the primary and gives all four
            // upgrade levels currChooseLevel / 10 using integer division, so level 37 yields 3 for
            // each.
            weaponIndex = 11;
            secondWeaponIndex = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseSecondWeapon - 1;
            weaponLevel = new List<int>();
            int weaponLevelAll = UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel / 10;
            for (int i = 0; i < 4; i++)
            {
                weaponLevel.Add(weaponLevelAll);
            }
#endregion
        }
        // Receives the second output of GetWeaponDatazByID; both calls overwrite it, and nothing
        // reads it afterwards.
        int onOffIndex; //unimport
        currWeaponData = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(weaponIndex + 1, out onOffIndex);
        secondWeaponData = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(secondWeaponIndex + 1, out onOffIndex);

        // Treat a non-positive data total as 9999 reserve rounds.
        currWeaponAllButtle = currWeaponData.TotalAmmunitionCount <= 0 ? 9999 : currWeaponData.TotalAmmunitionCount;
        secondWeaponAllButtle = secondWeaponData.TotalAmmunitionCount <= 0 ? 9999 : secondWeaponData.TotalAmmunitionCount;

        // Starting magazine equals base plus level bonus, then plus half. For example, base 30
        // with level 2 and a step of 5 gives 40, then 60, which matches the totalBalletCount
        // SetWeapon computes, so the player starts full.
        currBalletCount = currWeaponData.AmmunitionCount + weaponLevel[2] * currWeaponData.AmmunitionCountAddCount;
        // The holstered weapon starts with its plain base count, without the level bonus or the
        // 50% increase.
        currSecondWeaonBalletCount = secondWeaponData.AmmunitionCount;

        currBalletCount = currBalletCount + currBalletCount / 2;

        SetWeapon();

        _animator.SetBool(weapongName, true);
        // 0.25 is the level pose, the value the "up" formula gives at angle 180 with scale 1 and
        // offset 0.
        _animator.SetFloat(UpName, 0.25f);

        // Shooting stays blocked until TakeOver sets canShot.
        canShot = false;
        rotate = 0;
        rotateAcc = 0;

        SetBulletUI();
    } 
    /// <summary>
    /// Clamps the aim angle, computes the "up" blend and spread deflection, moves the aim pointer
    /// and line, and starts or stops the attack animation. It returns the possibly adjusted aim
    /// point, which Update's calls discard.
    /// </summary>
    private Vector3 SetAim(float rat, Vector3 mousePoint)
    {
        // The allowed window is minRotate <= rat - 90 <= maxRotate, which is rat from 91 to 269
        // degrees. Outside it, the point is moved sideways so the line from the pivot sits on the
        // boundary angle.
        if (rat - 90 > maxRotate)
        {
            // Keeps the point's y and sets x to pivot.x + tan(boundary angle) * vertical distance,
            // then recomputes rat from the moved point.
            float angle = (180 - maxRotate);
            float lengthY = mousePoint.y - shootWeightPoint.position.y;

            float offsetX = (Mathf.Tan((float)angle.ConvertDegreesToRadians()) * lengthY);

            mousePoint = new Vector3(offsetX + shootWeightPoint.position.x, mousePoint.y, mousePoint.z);
            rat = OBTETIA.Util.Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
        }
        else if ((rat - 90) < minRotate)
        {
            float angle = (minRotate);
            float lengthY = shootWeightPoint.position.y - mousePoint.y;

            float offsetX = (Mathf.Tan((float)angle.ConvertDegreesToRadians()) * lengthY);

            mousePoint = new Vector3(offsetX + shootWeightPoint.position.x, mousePoint.y, mousePoint.z);
            rat = OBTETIA.Util.Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
        }
        // Only the clamped angle is stored, so the drag modes and the idle hold never start from
        // an out-of-range value.
        prevRat = rat;
        #region SpreadWeponUp
        // For weapons whose spread drifts upward, a random amount scaled by (currSpreadRate /
        // spreadRate) squared is added to "up" and stored in seita for Fire.
        if (spreadType == WeaponSpreadType.DEAT_TO_UP)
        {
            float rota = 0;
            if (!UnityAllScenesSingleton<GlobalManager>.Instance.UpandDown)
            {
                rota = UnityEngine.Random.Range(0f, currSpreadRate);
            }
            else
            {
                rota = UnityEngine.Random.Range(-currSpreadRate / 2, currSpreadRate / 2);
            }
            // Worked example for the AK47, whose spreadRate of 0.15 is halved to 0.075. At full
            // spread, a = 1 and rota < 0.075, so root < 0.075 and the offset spreadRate * root
            // stays under about 0.0056, which is about 2 degrees once SetMousePos multiplies it by
            // 360.
            float a = currSpreadRate / spreadRate;
            float root = rota * a * a;
            // Worked example with no spread: rat 225 with scale 1 and offset 0 gives (0.625 -
            // 0.25) = 0.375. The clamp keeps the pose inside 0.01 to 0.49.
            up = Mathf.Clamp((rat / 360 - 0.25f) * aimCompensateValue + aimAddValue + spreadRate * root, 0.01f, 0.49f);
            seita = spreadRate * root;
        }
        else if (spreadType == WeaponSpreadType.UP_AND_DOWN)
        {

        }
        else
        {
            up = Mathf.Clamp((rat / 360 - 0.25f) * aimCompensateValue + aimAddValue, 0.01f, 0.49f);
        }
        #endregion
        // The pointer and the aim line follow the clamped point. The line looks at it in its own z
        // plane.
        AimPointer.position = mousePoint;
        AimLine.LookAt(new Vector3(mousePoint.x, mousePoint.y, AimLine.position.z));
        currAimUp = up;

        _animator.SetFloat(UpName, currAimUp);
        // Attack starts only after the cooldown has passed and only once TakeOver has set canShot.
        // Weapons without reload start straight away.
        if (shootTimer >= shootInvoke)
        {
            if (!needReload)
            {
                if (canShot)
                {
                    _animator.SetBool(AttName, true);
                    unFlashTimer = 0;
                }
            }
            else
            {
                // An empty magazine ends the attack, except for the K98, which keeps its clip
                // running until ReloadEvent reloads it.
                if (currBalletCount <= 0)
                {
                    if (weaponIndex + 1 != (int)WeaponType.K98)
                    {
                        _animator.SetBool(AttName, false);
                    }
                }
                else if (canShot)
                {
                    // Attack speed comes from the weapon's shootSpeed. ReloadComplete and
                    // SetWeapon restore speed 1.
                    _animator.speed = shootSpeed;
                    _animator.SetBool(AttName, true);
                }
            }
        }
        else
        {
            if (needReload)
            {
                if (currBalletCount <= 0)
                {
                    if (weaponIndex + 1 != (int)WeaponType.K98)
                    {
                        _animator.SetBool(AttName, false);
                    }
                }
            }
        }
        // Callers currently ignore this clamped point.
        return mousePoint;
    }
    /// <summary>
    /// Rotates the aim pointer's position about the given point by seita * 360 degrees with the
    /// standard 2D rotation formula, and keeps the given point's z. Fire uses the result as the
    /// deflected shot direction for upward-spread weapons.
    /// </summary>
    private Vector3 SetMousePos(Vector3 routtionPoint)
    {
        Vector2 result = new Vector2();
        float fx = AimPointer.position.x, fy = AimPointer.position.y, fa = routtionPoint.x, fb = routtionPoint.y;
        result.x = (fx - fa) * Mathf.Cos((float)(seita * 360).ConvertDegreesToRadians()) - (fy - fb) * Mathf.Sin((float)(seita * 360).ConvertDegreesToRadians()) + fa;
        result.y = (fy - fb) * Mathf.Cos((float)(seita * 360).ConvertDegreesToRadians()) + (fx - fa) * Mathf.Sin((float)(seita * 360).ConvertDegreesToRadians()) + fb;
        return new Vector3(result.x, result.y, routtionPoint.z);
    }
    /// <summary>
    /// Recomputes "up" from prevRat while nothing is pressed, so the arm holds its last angle while
    /// spread randomness keeps being applied.
    /// </summary>
    private void SetAimLineAndUp()
    {
        // This runs for every spread type except UNSPREAD, unlike SetAim, which adds spread only
        // for DEAT_TO_UP.
        if (spreadType != WeaponSpreadType.UNSPREAD)
        {
            float rota = 0;
            if (!UnityAllScenesSingleton<GlobalManager>.Instance.UpandDown)
            {
                rota = UnityEngine.Random.Range(0f, currSpreadRate);
            }
            else
            {
                rota = UnityEngine.Random.Range(-currSpreadRate / 2, currSpreadRate / 2);
            }
            float a = currSpreadRate / spreadRate;
            float root = rota * a * a;
            up = Mathf.Clamp((prevRat / 360 - 0.25f) * aimCompensateValue + aimAddValue + spreadRate * root, 0.01f, 0.49f);
            seita = spreadRate * root;
        }
        else if (spreadType == WeaponSpreadType.UP_AND_DOWN)
        {

        }
        else
        {
            up = Mathf.Clamp((prevRat / 360 - 0.25f) * aimCompensateValue + aimAddValue, 0.01f, 0.49f);
        }
        
        currAimUp = up;

        _animator.SetFloat(UpName, currAimUp);
    }
    private void TouchAtPlayerAndSetPos()
    {
    }
    /// <summary>
    /// Compute the suvivor to finger-point angle, and compute the point's pos in the world
    /// </summary>
    private void TouchSet(out float rat, out Vector3 mousePoint)
    {
        Vector2 downPos = Vector2.zero;
        // MousePos01 is normalised, so it is scaled by the screen size to pixels, then converted
        // to a world point at depth 10 from the camera.
        downPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
        mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(downPos.x, downPos.y, 10));
        rat = Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
        AimPointer.gameObject.SetActive(true);
    }
    /// <summary>
    /// Compute the suvivor to pos point angle, and compute the point's pos 
    /// </summary>
    private void TouchSet(out float rat, out Vector3 mousePoint, Vector2 currMousePoint)
    {
        mousePoint = currMousePoint;
        rat = Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
        AimPointer.gameObject.SetActive(true);
    }
    /// <summary>
    /// Compute the suvivor to pos point angle, and compute the point's pos 
    /// </summary>
    private void TouchSetWithMousePoint(out float rat, Vector3 mousePoint)
    {
        rat = Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
        AimPointer.gameObject.SetActive(true);
    }
    /// <summary>
    /// Per-frame input handling while unpaused. It copies the test tuning values in and advances
    /// the shot timer. Then it either aims from the chosen input scheme (while a touch is held off
    /// "Btn" objects) or releases drags, decays spread and holds the aim. Finally it refreshes the
    /// aim line, auto-reloads and updates the ammo UI.
    /// </summary>
    private void Update()
    {
        if (!GameUIManager.Instance.isPause)
        {
            // Copying every frame means the test fields, which SetWeapon fills, are the live
            // source of aim and spread tuning.
            aimCompensateValue = testRate; //every update it will change weapon vertical point
            aimAddValue = testAdd;
            spreadRate = testspreadRate;
            spreadAddRate = testspreadAddRate;
            spreadFunctionA = testspreadFunctionA;
            spreadResumeRate = testspreadResumeRate;
            shootTimer += Time.deltaTime;

            float rat = 0;
            Vector3 mousePoint = Vector2.zero;
            #region PC
            // Aiming happens only while a touch is down and the selected UI object, if any, has no
            // "Btn" in its name. Otherwise the release branch runs.
            if (InputHelper.touchCount > 0 && (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.name.Contains("Btn")))
            {
                // Touch mode aims straight at the finger.
                if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.Touch)
                {
                    TouchSet(out rat, out mousePoint);
                }
                else if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.JoystickAndTouch)
                {
                    // While the joystick is dragged, the angle comes from the negated knob offset.
                    // The aim point is then placed 1000 units from the pivot on bearing rat - 180,
                    // far beyond the screen, and the pointer is hidden.
                    if (GameUIManager.Instance.IsDragJoy)
                    {
                        ScrollCircle scrollCircle = GameUIManager.Instance.Joy;
                        rat = Tools.Angle_360_2(-scrollCircle.CurrPoint, Vector2.zero);
                        float tempLocalRat = (float)((rat - 180).ConvertDegreesToRadians());
                        mousePoint = shootWeightPoint.position + new Vector3(Mathf.Cos(tempLocalRat), Mathf.Sin(tempLocalRat), 0) * 1000;
                        AimPointer.gameObject.SetActive(false);

                    }
                    else
                    {
                        // When the joystick isn't being dragged, a touch outside its radius aims
                        // directly. A touch inside moves the knob to the finger and aims by the
                        // knob.
                        ScrollCircle scrollCircle = GameUIManager.Instance.Joy;
                        Vector2 downPos = Vector2.zero;
                        downPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                        Vector2 tempV = scrollCircle.content.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(downPos.x, downPos.y, 0)));
                        if (Vector2.Distance(tempV, Vector2.zero) > scrollCircle.Radius)
                        {
                            TouchSet(out rat, out mousePoint);
                        }
                        else
                        {
                            scrollCircle.SetContentPos(tempV);
                            rat = Tools.Angle_360_2(-scrollCircle.CurrPoint, Vector2.zero);
                            float tempLocalRat = (float)((rat - 180).ConvertDegreesToRadians());
                            mousePoint = shootWeightPoint.position + new Vector3(Mathf.Cos(tempLocalRat), Mathf.Sin(tempLocalRat), 0) * 1000;
                            AimPointer.gameObject.SetActive(false);

                        }
                    }
                }
                else if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchBarAndTouch)
                {
                    // Bar mode adds barRate times the bar's vertical movement since the previous
                    // point to prevRat. Dragging up 10 pixels at 0.3 turns the aim 3 degrees.
                    if (GameUIManager.Instance.IsDragBar)
                    {
                        UITouchBar tBar = GameUIManager.Instance.Bar;
                        rat = prevRat + barRate * (tBar.CurrPoint.y - tBar.PrevPoint.y);
                        float tempLocalRat = (float)((rat - 180).ConvertDegreesToRadians());
                        mousePoint = shootWeightPoint.position + new Vector3(Mathf.Cos(tempLocalRat), Mathf.Sin(tempLocalRat), 0) * 1000;
                        AimPointer.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Touches in the left 15% of the screen return early, which skips the aim
                        // line, auto-reload and ammo UI updates for that frame.
                        if (InputHelper.MousePos01.x > 0.15f)
                        {
                            TouchSet(out rat, out mousePoint);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchAndMoveY)
                {
                    // TouchAndMoveY moves the aim point only vertically, by finger movement scaled
                    // with TANDMRate.
                    UITouchAndMove touchAndMove = GameUIManager.Instance.TouchAndMove;
                    Vector2 mPos = Vector2.zero;
                    mPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                    if (GameUIManager.Instance.IsDragTouchAndMove)
                    {
                        // Subtracting the world position of screen origin turns a pixel delta into
                        // a world-space offset, which is then added to the stored aim point.
                        mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(0, (mPos.y - touchAndMove.LastTempPoint.y) * TANDMRate, 10)) - Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
                        mousePoint = mousePoint + Tools.Vector2ToVector3(touchAndMove.PrevPoint);
                        touchAndMove.LastTempPoint = mPos;
                        rat = Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
                        AimPointer.gameObject.SetActive(false);
                        touchAndMove.PrevPoint = mousePoint;
                    }
                    else
                    {
                        // On the first touch of a drag, FirstSet starts from the finger's world
                        // point. Later drags resume from the stored PrevPoint.
                        if (touchAndMove.FirstSet)
                        {
                            mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(mPos.x, mPos.y, 10));
                            touchAndMove.PrevPoint = mousePoint;
                            TouchSet(out rat, out mousePoint);
                            touchAndMove.FirstSet = false;
                        }
                        else
                        {
                            mousePoint = Tools.Vector2ToVector3(touchAndMove.PrevPoint);
                            rat = Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
                            touchAndMove.PrevPoint = mousePoint;
                        }
                        // Marks the drag as started and records the start position. The release
                        // branch measures the tap from this position.
                        touchAndMove.TouchTime = 0;
                        GameUIManager.Instance.IsDragTouchAndMove = true;
                        touchAndMove.StartPoint = mPos;
                        touchAndMove.LastTempPoint = mPos;
                        AimPointer.gameObject.SetActive(false);
                    }
                    // Time held, compared with TouchCheckTime. Aim follows the drag only after
                    // that time, so short taps are handled on release instead.
                    touchAndMove.TouchTime += Time.deltaTime;
                }
                else if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchAndMoveXY)
                {
                    UITouchAndMove touchAndMove = GameUIManager.Instance.TouchAndMove;
                    Vector2 mPos = Vector2.zero;
                    mPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                    if (GameUIManager.Instance.IsDragTouchAndMove)
                    {
                        mPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                        // The aim follows the finger's offset from the drag start, scaled by
                        // TANDMRate. At 0.5, moving 200 pixels right moves the aim 100 pixels.
                        mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(touchAndMove.StartPoint.x + (mPos.x - touchAndMove.StartPoint.x) * TANDMRate, touchAndMove.StartPoint.y + (mPos.y - touchAndMove.StartPoint.y) * TANDMRate, 10));
                        rat = Tools.Angle_360_2(shootWeightPoint.position, mousePoint);
                        AimPointer.gameObject.SetActive(false);
                        touchAndMove.PrevPoint = mPos;
                    }
                    else
                    {
                        touchAndMove.PrevPoint = mPos;
                        touchAndMove.StartPoint = mPos;
                        GameUIManager.Instance.IsDragTouchAndMove = true;
                        TouchSet(out rat, out mousePoint);
                    }
                }
                else if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchAndMoveDis)
                {
                    UITouchAndMove touchAndMove = GameUIManager.Instance.TouchAndMove;
                    Vector2 mPos = Vector2.zero;
                    mPos = new Vector2(InputHelper.MousePos01.x * Screen.width, InputHelper.MousePos01.y * Screen.height);
                    if (GameUIManager.Instance.IsDragTouchAndMove)
                    {
                        // Distance mode turns the aim by barRate times the distance moved since
                        // the last frame, with the sign taken from vertical direction. A 20-pixel
                        // upward drag at 0.3 adds 6 degrees.
                        rat = prevRat + barRate * Vector2.Distance(mPos, touchAndMove.PrevPoint) * Mathf.Sign(mPos.y - touchAndMove.PrevPoint.y);
                        touchAndMove.PrevPoint = mPos;
                        float tempLocalRat = (float)((rat - 180).ConvertDegreesToRadians());
                        mousePoint = shootWeightPoint.position + new Vector3(Mathf.Cos(tempLocalRat), Mathf.Sin(tempLocalRat), 0) * 1000;
                        AimPointer.gameObject.SetActive(false);
                    }
                    else
                    {
                        touchAndMove.PrevPoint = mPos;
                        GameUIManager.Instance.IsDragTouchAndMove = true;
                        TouchSet(out rat, out mousePoint);
                    }
                }
                // In TouchAndMoveY, SetAim runs only after the hold time passes; every other mode
                // applies the aim every frame.
                if (UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType == InputType.TouchAndMoveY)
                {
                    UITouchAndMove touchAndMove = GameUIManager.Instance.TouchAndMove;
                    if (touchAndMove.TouchTime > touchAndMove.TouchCheckTime)
                    {
                        #region Set Aim
                        SetAim(rat, mousePoint);
                        #endregion
                    }
                    
                }
                else
                {
                    #region Set Aim
                    SetAim(rat, mousePoint);
                    #endregion
                }
            }
            else
            {
                // Ends a TouchAndMove drag on release.
                if (GameUIManager.Instance.IsDragTouchAndMove)
                {
                    GameUIManager.Instance.IsDragTouchAndMove = false;
                    UITouchAndMove touchAndMove = GameUIManager.Instance.TouchAndMove;
                    // A tap is a touch shorter than TouchCheckTime that moved no more than 4% of
                    // the screen height (43.2 pixels on a 1080-pixel screen). For a tap, the aim
                    // is set once from the current pointer position.
                    if (touchAndMove.TouchTime <= touchAndMove.TouchCheckTime && Vector2.Distance(touchAndMove.LastTempPoint, touchAndMove.StartPoint) <= 0.04f * Screen.height)
                    {
                        touchAndMove.PrevPoint = Camera.main.ScreenToWorldPoint(new Vector3(touchAndMove.LastTempPoint.x, touchAndMove.LastTempPoint.y, 10));
                        TouchSet(out rat, out mousePoint);
                        SetAim(rat, mousePoint);
                    }
                    touchAndMove.TouchTime = 0;
                }
                #region resume the spread
                #region ResumeLinear
                // Spread decays linearly while idle. The AK47 recovers 1.6 * 0.3 = 0.48 per
                // second, so its full 0.075 clears in about 0.16 s.
                currSpreadRate -= spreadResumeRate * Time.deltaTime;
                #endregion
                currSpreadRate = Mathf.Clamp(currSpreadRate, 0, spreadRate);
                #endregion
                #region Update Metho
                SetAimLineAndUp();

                AimPointer.gameObject.SetActive(false);
                // The trigger is set just before the test, so the flash stops as soon as more than
                // two frames' worth of time has passed since the last shot or attack start.
                unFlashTrigger = true;
                if (unFlashTimer > Time.deltaTime * 2 && unFlashTrigger)
                {
                    unFlashTrigger = false;
                    UnFlash();
                }
                #endregion
            }
            #endregion
            #region UI Show
            // The aim line shows only when shooting is allowed and no reload is running.
            if (!_animator.GetBool(ReloadName))
            {
                if (canShot)
                    AimLine.gameObject.SetActive(true);
                else
                    AimLine.gameObject.SetActive(false);
            }
            else
            {
                AimLine.gameObject.SetActive(false);
            }
            #endregion
            unFlashTimer += Time.deltaTime;
            // Automatic reload on an empty magazine for reloading weapons except the K98, whose
            // reload comes from ReloadEvent.
            if (weaponIndex + 1 != (int)WeaponType.K98 && needReload && currBalletCount <= 0)
            {
                Reload();
            }
            SetBulletUI();
            prevMousePos = mousePoint;
        }
    }
    /// <summary>
    /// Writes the magazine count and capacity to the ammo text and blends its colour from full to
    /// empty.
    /// </summary>
    public void SetBulletUI()
    {
        // Fraction emptied: 0 when full, 1 when empty. With 15 of 60 rounds left it is 0.75.
        float currPro = 1.0f - 1.0f / totalBalletCount * currBalletCount;
        GameUIManager.Instance.View.BattleTextFront.text = currBalletCount.ToString();
        GameUIManager.Instance.View.BattleTextFront.color = Color.Lerp(GameUIManager.Instance.View.BattleTextFullColor.HexToColor(), GameUIManager.Instance.View.BattleTextEmptyColor.HexToColor(), currPro);
        GameUIManager.Instance.View.BattleTextBack.text = "/ " + totalBalletCount;
    }
    /// <summary>
    /// Exchanges the active and holstered weapon's slot, magazine, data and reserve, then reapplies
    /// SetWeapon. weaponLevel is not exchanged, so the same four levels apply to whichever weapon
    /// is active.
    /// </summary>
    public void SwapWeapon()
    {
        // Swapping between two copies of the same weapon ID does nothing.
        if (currWeaponData.ID == secondWeaponData.ID)
            return;
        int tempIndex = secondWeaponIndex;
        secondWeaponIndex = weaponIndex;
        weaponIndex = tempIndex;
        int tempBalletCount = currBalletCount;
        currBalletCount = currSecondWeaonBalletCount;
        currSecondWeaonBalletCount = tempBalletCount;

        // The data objects are exchanged through Clone copies rather than by swapping references.
        WeaponData temp = currWeaponData.Clone() as WeaponData;
        currWeaponData = secondWeaponData.Clone() as WeaponData;
        secondWeaponData = temp.Clone() as WeaponData;

        int tempAllButtle = currWeaponAllButtle;
        currWeaponAllButtle = secondWeaponAllButtle;
        secondWeaponAllButtle = tempAllButtle;

        // SetWeapon hides weapons[secondWeaponIndex], which after the swap is the weapon just put
        // away.
        SetWeapon();

        UnityEngine.Debug.Log(weaponIndex);
    }
    /// <summary>
    /// Starts a reload when the magazine isn't full. When the reserve is empty, it switches
    /// weapons, or plays the low-ammo sound if both weapons are completely empty.
    /// </summary>
    public void Reload()
    {
        // A full magazine, or a Flamethrower whose count never drops below capacity, returns
        // immediately.
        if (currBalletCount < totalBalletCount)
        {
            if (currWeaponAllButtle > 0)
            {
                if (!_animator.GetBool(ReloadName))
                {
                    UnFlash();
                    canShot = false;
                    _animator.speed = reloadSpeed;
                    // The ammo arithmetic is done later in ReloadComplete. Here shooting is only
                    // blocked and the clip is started at reloadSpeed.
                    _animator.SetBool(ReloadName, true);
                    if (!UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
                        UnityAllScenesSingleton<ReplayManager>.Instance.ReloadRecord();
                }
            }
            else
            {
                // Low-ammo sound only when both magazines and both reserves are at zero. Otherwise
                // it falls through to swapping weapons.
                if (currWeaponAllButtle <= 0 && currBalletCount <= 0 && currSecondWeaonBalletCount <= 0 && secondWeaponAllButtle <= 0)
                {
                    UnFlash();
                    MyAudioManager.Instance.PlayStatic(AudioName.LowAmmoName, transform.position);
                }
                else
                {
                    UnFlash();
                    SwapWeapon();
                }

            }
        }
    }
    /// <summary>
    /// Configures the active weapon. It resets animation and firing state, toggles weapon objects
    /// and looks up their named child transforms. It rebuilds the muzzle flash and applies the data
    /// stats, then the per-weapon switch, then the global scaling, and finally publishes the result
    /// to the test fields.
    /// </summary>
    private void SetWeapon()
    {
        #region Common
        // Clears attack, reload and the previous weapon bool, so no clip from the old weapon
        // carries over. canShot stays false until TakeOver.
        _animator.speed = 1;
        _animator.SetBool(ReloadName, false);
        _animator.SetBool(AttName, false);
        canShot = false;

        // The dual-pistol weapon also uses weapons[0] as its second gun, so that object is hidden
        // when dual pistols are the holstered weapon.
        if (secondWeaponIndex + 1 == (int)WeaponType.Pistol45s)
            weapons[0].SetActive(false);
        _animator.SetBool(weapongName, false);
        weapons[secondWeaponIndex].SetActive(false);
        weapons[weaponIndex].SetActive(true);

        // Each weapon object must contain children named shootPoint, shootTargetPoint, flashImage,
        // shellPoint, shellTarget and cartridgePoint, or these lookups fail.
        shootPoint = Tools.FindHideChildGameObject(weapons[weaponIndex], "shootPoint").transform;
        shootTargetPoint = Tools.FindHideChildGameObject(weapons[weaponIndex], "shootTargetPoint").transform;
        shootWeightPoint = ShootWeightPoints[weaponIndex];

        // The old flash clone is destroyed before a new copy of this weapon's flashImage is made.
        DestroyImmediate(currFlashPoint);
        flashImage = Tools.FindHideChildGameObject(weapons[weaponIndex], "flashImage");
        currFlashPoint = Instantiate(flashImage);
        // The clone is parented to the player's parent, not to the weapon; FlashFireImagePlay
        // moves it to the muzzle on each shot.
        currFlashPoint.transform.parent = transform.parent;
        currFlashPoint.transform.position = flashImage.transform.position;
        currFlashPoint.transform.rotation = flashImage.transform.rotation;

        shellPoint = Tools.FindHideChildGameObject(weapons[weaponIndex], "shellPoint").transform;
        shellTarget = Tools.FindHideChildGameObject(weapons[weaponIndex], "shellTarget").transform;

        cartridgePoint = Tools.FindHideChildGameObject(weapons[weaponIndex], "cartridgePoint").transform;


        needReload = true; //defalut set true
        // Cooldown is treated as already passed for the first shot.
        shootTimer = 10;

        aimCompensateValue = 1; //every update it will change weapon vertical point
        aimAddValue = 0;

        spreadType = WeaponSpreadType.UNSPREAD;
        spreadRate = 0;
        spreadResumeRate = 0;
        currSpreadRate = 0;
        bulletSpeed = 40;

        // The aim line moves onto the new weapon's pivot.
        AimLine.parent = shootWeightPoint.transform;
        AimLine.localPosition = Vector3.zero;


        #endregion
        #region PlayerData
        // Stat = base + level * per-level step. For example, damage 10 with level 3 and a step of
        // 2 gives 16.
        _damage = currWeaponData.Damage + weaponLevel[0] * currWeaponData.DamageAddCount;
        headShotRate = currWeaponData.HeadShotRate;
        shootSpeed = currWeaponData.ShootSpeed + weaponLevel[1] * currWeaponData.ShootSpeedAddCount;
        totalBalletCount = currWeaponData.AmmunitionCount + weaponLevel[2] * currWeaponData.AmmunitionCountAddCount;
        reloadSpeed = currWeaponData.ReloadSpeed + weaponLevel[3] * currWeaponData.ReloadSpeedAddCount;
        // Default bullet type; some cases below override it.
        bulletType = BulletType.MG42;
        NeedRestRenderer = false;

        GameUIManager.Instance.View.BattleImage.sprite = WeaponDataManager.Instance.GetBulletSprite(currWeaponData.ID);
        GameUIManager.Instance.View.BattleImage.SetNativeSize();
        #endregion
        // Per-weapon overrides. A field that a case leaves alone keeps the default from above.
        // Fields with no default above, such as the sound names, vibrationValue, spreadAddRate and
        // shootInvoke, keep the previous weapon's value.
        switch ((WeaponType)(weaponIndex + 1))
        {
            #region pistol 45
            case WeaponType.Pistol45:
                weapongName = PistolName;
                shootInvoke = 0.2f;
                attackSoundName = AudioName.Pistol9mm_shotName;
                reloadSoundName = AudioName.Pistol9mm_reloadingName;
                aimCompensateValue = 1.0215f;
                aimAddValue = -0.0075f;
                vibrationValue = 0f;
                bulletSpeed = 60;
                break;
            #endregion
            #region Pistol 45s
            case WeaponType.Pistol45s:
                weapons[0].SetActive(true);
                weapongName = PistolsName;
                shootInvoke = 0.1f;
                attackSoundName = AudioName.Pistol9mm_shotName;
                reloadSoundName = AudioName.DualPistolsReloadingName;
                aimCompensateValue = 1.015f;
                aimAddValue = -0.004f;
                vibrationValue = 0f;
                bulletSpeed = 50;
                break;
            #endregion
            #region Mauser c96
            case WeaponType.Mauser:
                weapongName = MauserName;
                shootInvoke = 0.5f;
                attackSoundName = AudioName.MauserShootName;
                reloadSoundName = AudioName.MauserReloadingName;
                aimAddValue = 0.01f;
                vibrationValue = 0.3f;
                bulletSpeed = 70;
                bulletType = BulletType.Mauser;
                break;
            #endregion
            #region AK47
            case WeaponType.AK47:
                weapongName = AK47Name;
                // One thirtieth of a second between shots, about 0.0317 s after the 0.95 scaling
                // below.
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.Ak47Name;
                reloadSoundName = AudioName.Ak47ReloadingName;
                aimCompensateValue = 1.004f;
                aimAddValue = -0.0015f;
                vibrationValue = 0f;
                bulletSpeed = 60;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.15f;
                spreadAddRate = 0.05f;
                spreadFunctionA = 2f;
                spreadResumeRate = 1.6f;
                bulletType = BulletType.AK47;
                break;
            #endregion
            #region Spas
            case WeaponType.Spas:
                weapongName = SpasName;
                // One fifteenth of a second, about 0.0633 s after scaling.
                shootInvoke = 0.06666667f;
                attackSoundName = AudioName.Shotgun_pumpactionName;
                reloadSoundName = AudioName.Shotgun_reloadingName;
                vibrationValue = 0.5f;
                bulletSpeed = 50;
                bulletType = BulletType.Spas;
                break;
            #endregion
            #region Rocket Launcher
            case WeaponType.RocketLauncher:
                weapongName = RocketLauncherName;
                shootInvoke = 0.43333334f;
                break;
            #endregion
            #region Grenade Launcher
            case WeaponType.GrenadeLauncher:
                weapongName = GrenadeLauncherName;
                shootInvoke = 0.6f;
                break;
            #endregion
            #region Flamethrower
            case WeaponType.Flamethrower:
                weapongName = FlamethrowerName;
                // Without reload this weapon never stops on an empty magazine, and its ammo image
                // is hidden.
                needReload = false;
                break;
            #endregion
            #region Tommy Gun
            case WeaponType.TommyGun:
                weapongName = TommyGunName;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.TommygunName;
                reloadSoundName = AudioName.Tommygun_reloadingName;
                vibrationValue = 0f;

                aimCompensateValue = 1.002f;
                aimAddValue = -0.0055f;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.13f;
                spreadAddRate = 0.03f;
                spreadFunctionA = 2f;
                spreadResumeRate = 1.6f;
                break;
            #endregion
            #region Schmeisser
            case WeaponType.Schmeisser:
                weapongName = SchmeisserlName;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.SchmeisserShootName;
                reloadSoundName = AudioName.Tommygun_reloadingName;
                vibrationValue = 0f;
                aimAddValue = -0.0018f;
                bulletSpeed = 60;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.11f;
                spreadAddRate = 0.03f;
                spreadFunctionA = 2f;
                spreadResumeRate = 1.6f;
                break;
            #endregion
            #region MG42
            // spreadType stays UNSPREAD here, so these spread values don't change the aim; the
            // MG42's scatter comes from the bullet fan in Fire.
            case WeaponType.MG42:
                weapongName = MG42Name;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.SperryBallMachineGunName;
                vibrationValue = 0f;
                reloadSoundName = AudioName.MG42ReloadingName;
                bulletSpeed = 80;

                aimCompensateValue = 1;
                aimAddValue = -0.002f;
                spreadRate = 0.1f;
                spreadAddRate = 0.02f;
                spreadFunctionA = 2f;
                spreadResumeRate = 3;
                break;
            #endregion
            #region ASpas
            case WeaponType.Spas_Special_Only:
                weapongName = SpasName;
                shootInvoke = 0.06666667f;
                attackSoundName = AudioName.Shotgun_pumpactionName;
                reloadSoundName = AudioName.Shotgun_reloadingName;
                vibrationValue = 0.5f;
                bulletSpeed = 50;
                bulletType = BulletType.Spas;
                break;
            #endregion
            #region M4A1
            case WeaponType.M4A1:
                weapongName = M4A1Name;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.M4A1Name;
                reloadSoundName = AudioName.Ak47ReloadingName;
                vibrationValue = 0f;

                aimCompensateValue = 1.004f;
                aimAddValue = -0.0015f;
                bulletSpeed = 150;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.09f;
                spreadAddRate = 0.05f;
                spreadFunctionA = 2f;
                spreadResumeRate = 2f;
                bulletType = BulletType.AK47;
                NeedRestRenderer = true;
                break;
            #endregion
            #region Scarl
            case WeaponType.Scarl:
                weapongName = ScarlName;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.ScarlName;
                reloadSoundName = AudioName.Ak47ReloadingName;
                vibrationValue = 0f;
                aimCompensateValue = 1.004f;
                aimAddValue = -0.0015f;
                bulletSpeed = 150;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.1f;
                spreadAddRate = 0.06f;
                spreadFunctionA = 2f;
                spreadResumeRate = 2f;
                bulletType = BulletType.AK47;
                NeedRestRenderer = true;
                break;
            #endregion
            #region AUG
            case WeaponType.AUG:
                weapongName = AUGName;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.AUGName;
                vibrationValue = 0f;
                reloadSoundName = AudioName.Ak47ReloadingName;
                bulletSpeed = 80;

                aimCompensateValue = 1;
                aimAddValue = -0.002f;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.1f;
                spreadAddRate = 0.02f;
                spreadFunctionA = 2f;
                spreadResumeRate = 3;
                break;
            #endregion
            #region K98
            case WeaponType.K98:
                weapongName = K98Name;
                shootInvoke = 0.033333335f;
                attackSoundName = AudioName.MauserRifleName;
                vibrationValue = 0.25f;
                reloadSoundName = AudioName.MauserReloadingName;
                bulletSpeed = 80;

                aimCompensateValue = 1;
                aimAddValue = -0.002f;
                spreadType = WeaponSpreadType.DEAT_TO_UP;
                spreadRate = 0.1f;
                spreadAddRate = 0.02f;
                spreadFunctionA = 2f;
                spreadResumeRate = 3;
                break;
            #endregion
            default:
                UnityEngine.Debug.Log("out of defined");
                break;
        }
        // Swaps the gun body and both clip sprites for this slot.
        if (NeedRestRenderer)
        {
            GunBodyRenderer[weaponIndex].sprite = GunBodyTexture[weaponIndex];
            ClipRenderer[weaponIndex].sprite = ClipTexture[weaponIndex];
            AnimaClipRenderer[weaponIndex].sprite = ClipTexture[weaponIndex];
        }
        // Applied after the switch to every weapon. The AK47's 0.15 spread becomes 0.075, and its
        // 1.6 resume rate becomes 0.48.
        spreadRate *= 0.5f;
        spreadResumeRate *= 0.3f;
        #region test
        // Capacity gains half again using integer division, so 40 becomes 60 and 25 becomes 37.
        totalBalletCount = totalBalletCount + totalBalletCount / 2;
        // Cooldown is shortened by 5%; 0.2 s becomes 0.19 s.
        shootInvoke = shootInvoke * 0.95f;
        #endregion
        _animator.SetBool(weapongName, true);
        // The ammo image is hidden for weapons that don't reload.
        GameUIManager.Instance.View.BattleImage.enabled = needReload;

        // These copies matter because Update reads the live aim and spread values back from the
        // test fields every frame.
        testRate = aimCompensateValue;
        testAdd = aimAddValue;

        testspreadRate = spreadRate;
        testspreadAddRate = spreadAddRate;
        testspreadFunctionA = spreadFunctionA;
        testspreadResumeRate = spreadResumeRate;
    }
    #region Animation Event
    /// <summary>
    /// Handle the completion of am animation of fire and reload
    /// </summary>
    #region Event
    private void TakeOver()
    {
        // The only place that reenables shooting after SetWeapon or Reload clears canShot.
        canShot = true;
    }
    /// <summary>
    /// Ends the attack animation once the player stops aiming and the cooldown has passed. While
    /// aiming continues, or during the cooldown, the attack bool stays set.
    /// </summary>
    private void UnFire()
    {
        // This is the negation of Update's aiming condition.
        if (!(InputHelper.touchCount > 0 && (EventSystem.current.currentSelectedGameObject == null || !EventSystem.current.currentSelectedGameObject.name.Contains("Btn"))))
        {
            if (shootTimer >= shootInvoke)
            {
                _animator.SetBool(AttName, false);
            }
            else
            {
                return;
            }
        }
    }
    private void FixedUpdate()
    {
        
    }
    private void OnDestroy()
    {
    }
    /// <summary>
    /// Left-hand shot. It shares shootTimer with the main shot, so it fires only if shootInvoke has
    /// passed since the last shot. For weapons other than dual pistols, Fire(1) still uses a round
    /// and plays the sound but spawns no bullet.
    /// </summary>
    private void FireSecond()
    {
        Fire(1);
    }
    #endregion
    /// <summary>
    /// Restores the weapon pose and level aim, the state Init leaves the animator in.
    /// </summary>
    public override void SetSelfActive()
    {
        _animator.SetBool(weapongName, true);
        _animator.SetFloat(UpName, 0.25f);
    }
    /// <summary>
    /// For the K98, reload starts only from this method when the magazine is empty; Update starts
    /// it for the other weapons.
    /// </summary>
    private void ReloadEvent()
    {
        if (weaponIndex + 1 == (int)WeaponType.K98 && needReload && currBalletCount <= 0)
        {
            Reload();
        }
    }
    /// <summary>
    /// Stops the muzzle flash. UnFlashSecond acts on the same clone and only for dual pistols.
    /// </summary>
    public override void SetSelfUnActive()
    {
        UnFlash();
        UnFlashSecond();
    }
    public override void MoveTo(int pointIndex)
    {

    }
    private void PlayTakeWeaponSound()
    {
    }
    /// <summary>
    /// Shotguns eject their casing from this method, while other weapons eject inside Fire.
    /// </summary>
    private void BulletCasting()
    {
        if (weaponIndex + 1 == (int)WeaponType.Spas || weaponIndex + 1 == (int)WeaponType.Spas_Special_Only)
        {
            CreateShell();
        }
    }
    /// <summary>
    /// The .45 pistol drops a cartridge from cartridgePoint with no push, passing 0.3 as
    /// invokeTime.
    /// </summary>
    private void MonitorBeforeDecouple()
    {
        if (weaponIndex + 1 == (int)WeaponType.Pistol45)
        {
            CreateCartridge(null, 0, 0.3f);
        }
    }
    private void MonitorAdditionallyBeforeDecouple()
    {
    }
    /// <summary>
    /// Passes 1 / reloadSpeed along with the reload sound, so it is tied to the animator speed set
    /// in Reload.
    /// </summary>
    private void PlayReloadSound()
    {
        MyAudioManager.Instance.Play(reloadSoundName, transform, 1, 1 / reloadSpeed);
    }
    /// <summary>
    /// Drops the empty magazine object for the active weapon from a named child transform, or from
    /// cartridgePoint when none is given. Weapons not listed drop nothing.
    /// </summary>
    private void DecouplePrimary()
    {
        if (weaponIndex + 1 == (int)WeaponType.Pistol45s)
        {
            // Dual pistols drop two magazines, one from each gun object.
            CreateCartridge(Tools.FindHideChildGameObject(weapons[0], "ammoclip").transform, 1, 0);
            CreateCartridge(Tools.FindHideChildGameObject(weapons[weaponIndex], "ammoclipBack").transform, 1, 0);
        }
        else if (weaponIndex + 1 == (int)WeaponType.Mauser)
        {
            // A start power of 0.75 gives a push of 150 opposite the magazine's up direction.
            CreateCartridge(Tools.FindHideChildGameObject(weapons[weaponIndex], "MauserAmmoClip").transform, 0.75f, 0);
        }
        else if (weaponIndex + 1 == (int)WeaponType.AK47 || weaponIndex + 1 == (int)WeaponType.M4A1 || weaponIndex + 1 == (int)WeaponType.Scarl)
        {
            CreateCartridge(Tools.FindHideChildGameObject(weapons[weaponIndex], "Ak47AmmoClip").transform, 0.75f, 0);
        }
        else if (weaponIndex + 1 == (int)WeaponType.RocketLauncher)
        {
            CreateCartridge(null, 0, 0);
        }
        else if (weaponIndex + 1 == (int)WeaponType.Schmeisser)
        {
            CreateCartridge(Tools.FindHideChildGameObject(weapons[weaponIndex], "SchmeisserAmmoClip").transform, 0.75f, 0);
        }
        else if (weaponIndex + 1 == (int)WeaponType.AUG)
        {
            CreateCartridge(null, 0.75f, 0);
        }
        else if (weaponIndex + 1 == (int)WeaponType.K98)
        {
            CreateCartridge(null, 0.75f, 0);
        }
    }
    /// <summary>
    /// Moves rounds from reserve into the magazine at the end of the reload clip and clears reload
    /// state. canShot stays false until TakeOver runs again.
    /// </summary>
    private void ReloadComplete()
    {
        currSpreadRate = 0;
        // A data total of 0 or less means an unlimited reserve: the magazine is filled and the
        // 9999 reserve is not touched.
        if (currWeaponData.TotalAmmunitionCount > 0)
        {
            // Worked example with capacity 60 and magazine 12. With reserve 30, 42 fits, so the
            // magazine becomes 42 and the reserve 0.
            if (currWeaponAllButtle + currBalletCount <= totalBalletCount)
            {
                currBalletCount = currWeaponAllButtle + currBalletCount;
                currWeaponAllButtle = 0;
            }
            else
            {
                // With reserve 100, 48 rounds are moved, leaving the reserve at 52 and the
                // magazine at 60.
                currWeaponAllButtle -= totalBalletCount - currBalletCount;
                currBalletCount = totalBalletCount;
            }
        }
        else
        {
            currBalletCount = totalBalletCount;
        }
        _animator.speed = 1;
        // Animator speed returns to 1 after running at reloadSpeed.
        _animator.SetBool(ReloadName, false);
    }
    /// <summary>
    /// Fires one shot of the active weapon, or the left dual pistol when special is 1. Gates run in
    /// order: canShot, no reload clip or reload bool, then cooldown. After that it spends a round,
    /// adds spread, plays sound and vibration, shows the flash, spawns bullets and ejects a shell.
    /// </summary>
    private void Fire(int special = 0)
    {
        if (!canShot)
            return;
        else
        {
            // Reads element 0 of the clip info, so layer 0 must be playing a clip when this runs.
            if (_animator.GetCurrentAnimatorClipInfo(0)[0].clip.name.Contains("Reload"))
            {
                return;
            }
            if (_animator.GetBool(ReloadName))
            {
                return;
            }
        }
        // Resetting the timer here, after the other gates, means blocked attempts don't restart
        // the cooldown.
        if (shootTimer >= shootInvoke)
        {
            shootTimer = 0;
        }
        else
        {
            return;
        }
        UnityAllScenesSingleton<GameManager>.Instance.shootCount++;
        unFlashTimer = 0;
        unFlashTrigger = false;
        // Each shot widens spread by spreadAddRate, up to spreadRate. The AK47 reaches its cap of
        // 0.075 after two shots of 0.05.
        currSpreadRate += spreadAddRate;
        currSpreadRate = Mathf.Clamp(currSpreadRate, 0, spreadRate);

        // true for the main shot, false for the left-hand shot.
        _animator.SetBool(SecondWeaponName, special == 0 ? true : false);
        // Fire doesn't check the count itself; SetAim's empty-magazine stop and the automatic
        // reload keep firing from continuing when empty.
        currBalletCount--;
        MyAudioManager.Instance.Play(attackSoundName, transform);
        // Below 0.01, no vibration call is made.
        if (vibrationValue > 0.01f)
            VibrationDemo.Instance.ShakeOneOneTime(vibrationValue);
        if (special == 1)
        {
            // The left-hand shot uses weapons[0]'s muzzle, flash and shell points, but the bullet
            // and shell prefabs of the active slot.
            if (weaponIndex + 1 == (int)WeaponType.Pistol45s)
            {
                FlashFireImagePlay(Tools.FindHideChildGameObject(weapons[0], "flashImage").transform);
                Transform tempShootPoint = Tools.FindHideChildGameObject(weapons[0], "shootPoint").transform;
                Transform tempShootTargetPoint = Tools.FindHideChildGameObject(weapons[0], "shootTargetPoint").transform;
                Vector3 tempDir = tempShootTargetPoint.position - tempShootPoint.position;
                Quaternion rotation = Quaternion.FromToRotation(Vector3.right, tempDir);
                Vector3 pointB = rotation * Vector3.forward;  // (0f,1f,0f) start on XZ plane
                Vector3 OBYAsix = Vector3.up;  // direction to move OB on Y axsit but parallel to Xaxis,and thinking   
                float crossXAsixAndOBYAsix = Vector3.Dot(pointB, OBYAsix);  //scalar product of two vector
                Vector3 tempA = OBYAsix - pointB * crossXAsixAndOBYAsix;
                tempA.Normalize();       //Projection
                float tempcrossXAsixAndtempA = Vector3.Dot(tempA, OBYAsix); //scalar product of two vector
                float getRat = Mathf.Acos(tempcrossXAsixAndtempA) * Mathf.Rad2Deg;   //angle between two vectors
                Quaternion aimRotation = Quaternion.AngleAxis(getRat, pointB);
                Quaternion aimReal = aimRotation * rotation;
                GameObject tempBullet = Instantiate(bullet[weaponIndex]);
                tempBullet.transform.position = tempShootPoint.position;
                tempBullet.transform.rotation = aimReal;
                tempBullet.GetComponent<MG42Bullet>().Init(bulletSpeed, _damage, bulletType, headShotRate);
                Destroy(tempBullet, 5);
                CreateShell(weapons[0]);
            }
        }
        else
        {
            FlashFireImagePlay();
            
            Vector3 tempDir;
            if (spreadType == WeaponSpreadType.DEAT_TO_UP)
            {
                tempDir = SetMousePos(shootPoint.position) - shootPoint.position;
            }
            else
            {
                tempDir = shootTargetPoint.position - shootPoint.position;
            }
            // Builds a rotation taking +x to the shot direction, then rolls it about the rotated
            // forward axis. The roll angle is the angle between world up and its projection onto
            // the plane normal to that axis. For a direction in the XY plane other than straight
            // -x, the forward axis stays on z, the roll is 0 and aimReal equals rotation.
            Quaternion rotation = Quaternion.FromToRotation(Vector3.right, tempDir);
            Vector3 pointB = rotation * Vector3.forward;  // (0f,1f,0f) start on XZ plane
            Vector3 OBYAsix = Vector3.up;  // direction to move OB on Y axsit but parallel to Xaxis,and thinking   
            float crossXAsixAndOBYAsix = Vector3.Dot(pointB, OBYAsix);  //scalar product of two vector
            Vector3 tempA = OBYAsix - pointB * crossXAsixAndOBYAsix;
            tempA.Normalize();       //Projection
            float tempcrossXAsixAndtempA = Vector3.Dot(tempA, OBYAsix); //scalar product of two vector
            float getRat = Mathf.Acos(tempcrossXAsixAndtempA) * Mathf.Rad2Deg;   //angle between two vectors
            Quaternion aimRotation = Quaternion.AngleAxis(getRat, pointB);
            Quaternion aimReal = aimRotation * rotation;
            if (weaponIndex + 1 == (int)WeaponType.Spas || weaponIndex + 1 == (int)WeaponType.Spas_Special_Only)
            {
                // Shotguns fire 8 pellets plus the damage level, so level 3 gives 11.
                int bullet12Count = 8 + weaponLevel[0];

                for (int i = 0; i < bullet12Count; i++)
                {
                    GameObject tempBullet = Instantiate(bullet[weaponIndex]);
                    // Each pellet starts at a random point along the muzzle-to-aim vector.
                    tempBullet.transform.position = shootPoint.position + UnityEngine.Random.RandomRange(0f, 1f) * tempDir;
                    tempBullet.transform.rotation = aimReal;

                    // A random roll of up to 0.15 either way about the z axis scatters each
                    // pellet.
                    tempBullet.transform.RotateAround(new Vector3(0, 0, 1), UnityEngine.Random.RandomRange(-0.15f, 0.15f));
                    tempBullet.GetComponent<K98Bullet>().Init(bulletSpeed, _damage, bulletType, headShotRate,50);
                    tempBullet.GetComponent<K98Bullet>().SetPhysicsInfo(0.4f, 5, 12);
                    tempBullet.GetComponent<K98Bullet>().SetPenetrateCount(9);
                }
            }
            else if (weaponIndex + 1 == (int)WeaponType.Mauser)
            {
                // Aims at the aim pointer, flattened to the muzzle's z, rather than at the
                // muzzle's target point, then rebuilds the rotation in the same way.
                Vector3 tempFinalTarget = AimPointer.position;
                tempFinalTarget.z = shootPoint.position.z;
                Vector3 tempDirs = tempFinalTarget - shootPoint.position;
                rotation = Quaternion.FromToRotation(Vector3.right, tempDirs);
                pointB = rotation * Vector3.forward;  // (0f,1f,0f) start on XZ plane
                crossXAsixAndOBYAsix = Vector3.Dot(pointB, OBYAsix);  //scalar product of two vector
                tempA = OBYAsix - pointB * crossXAsixAndOBYAsix;
                tempA.Normalize();       //Projection
                tempcrossXAsixAndtempA = Vector3.Dot(tempA, OBYAsix); //scalar product of two vector
                getRat = Mathf.Acos(tempcrossXAsixAndtempA) * Mathf.Rad2Deg;   //angle between two vectors
                Quaternion aimRotations = Quaternion.AngleAxis(getRat, pointB);
                aimReal = aimRotations * rotation;
                GameObject tempBullet = Instantiate(bullet[weaponIndex]);
                tempBullet.transform.position = shootPoint.position;
                tempBullet.transform.rotation = aimReal;
                tempBullet.GetComponent<MauserBullet>().Init(bulletSpeed, _damage, bulletType, headShotRate);
                Destroy(tempBullet, 5);
            }
            else if (weaponIndex + 1 == (int)WeaponType.MG42)
            {
                float aim = 0;
                // The integer range gives 1 to 4 bullets. The start angle is -(count - 1) * 2.25
                // degrees and each bullet adds 4.5, so 3 bullets fan at -4.5, 0 and 4.5.
                int numBulltet = UnityEngine.Random.Range(1, 5);
                if (numBulltet == 1)
                {
                    aim = 0;
                }
                else if (numBulltet == 2)
                {
                    aim = -2.25f;
                }
                else if (numBulltet == 3)
                {
                    aim = -4.5f;
                }
                else if (numBulltet == 4)
                {
                    aim = -6.75f;
                }
                for (int i = 0; i < numBulltet; i++)
                {
                    GameObject tempBullet = Instantiate(bullet[weaponIndex]);
                    tempBullet.transform.position = shootPoint.position;
                    tempBullet.transform.rotation = aimReal;
                    // aim is in degrees and is divided by 57.295776, the number of degrees per
                    // radian, before being passed.
                    tempBullet.transform.RotateAround(new Vector3(0, 0, 1), aim / 57.295776f);
                    tempBullet.GetComponent<MG42Bullet>().Init(bulletSpeed, _damage, bulletType, headShotRate);
                    Destroy(tempBullet, 5);
                    aim += 4.5f;
                }
            }
            else if (weaponIndex + 1 == (int)WeaponType.Scarl)
            {
                GameObject tempBullet = Instantiate(bullet[weaponIndex]);
                tempBullet.transform.position = shootPoint.position;
                tempBullet.transform.rotation = aimReal;
                tempBullet.GetComponent<MG42Bullet>().Init(bulletSpeed, _damage, bulletType, headShotRate);
                Destroy(tempBullet, 5);
            }
            else
            {
                GameObject tempBullet = Instantiate(bullet[weaponIndex]);
                tempBullet.transform.position = shootPoint.position;
                tempBullet.transform.rotation = aimReal;
                if (weaponIndex + 1 == (int)WeaponType.K98)
                {
                    tempBullet.GetComponent<K98Bullet>().Init(bulletSpeed, _damage, bulletType, headShotRate);
                }
                else
                {
                    tempBullet.GetComponent<MG42Bullet>().Init(bulletSpeed, _damage, bulletType, headShotRate);
                }
                Destroy(tempBullet, 5);
            }
            // Shotguns skip the casing here because BulletCasting ejects it.
            if (weaponIndex + 1 != (int)WeaponType.Spas && weaponIndex + 1 != (int)WeaponType.Spas_Special_Only)
            {
                CreateShell();
            }
        }
    }
    #endregion
    /// <summary>
    /// Moves the shared flash clone to the given transform, or to the active weapon's flashImage,
    /// and plays it.
    /// </summary>
    private void FlashFireImagePlay(Transform pos = null)
    {
        if (pos == null)
        {
            pos = flashImage.transform;
        }
        currFlashPoint.transform.position = pos.position;
        currFlashPoint.transform.rotation = pos.rotation;
        currFlashPoint.GetComponent<BulletFlash>().Play();
    }

    /// <summary>
    /// Spawns a casing from the given weapon's shellPoint, or from the active weapon's. It is
    /// rolled randomly by up to 50 degrees and pushed from point toward target with sideways
    /// jitter; it is removed after 5 seconds.
    /// </summary>
    private void CreateShell(GameObject pos = null)
    {
        Transform tempSPoint, tempSTarget;
        if (pos == null)
        {
            tempSPoint = shellPoint;
            tempSTarget = shellTarget;
        }
        else
        {
            tempSPoint = Tools.FindHideChildGameObject(pos, "shellPoint").transform;
            tempSTarget = Tools.FindHideChildGameObject(pos, "shellTarget").transform;
        }
        GameObject tempShell = Instantiate(shell[weaponIndex]);
        tempShell.transform.position = tempSPoint.position;
        tempShell.transform.rotation = tempSPoint.rotation;
        // The same random angle rolls the casing and is passed to Shell.Init.
        float ram = UnityEngine.Random.Range(-50f, 50f);

        tempShell.transform.rotation = tempShell.transform.rotation * Quaternion.Euler(new Vector3(0, 0, ram));

        // The force is (target - point) * 600 plus up to 100 sideways. A target 0.1 units away
        // gives a base force of 60.
        tempShell.GetComponent<Rigidbody2D>().AddForce((tempSPoint.position - tempSTarget.position)
            * (-600) + new Vector3(UnityEngine.Random.Range(-100f, 100f), 0, 0));
        tempShell.GetComponent<Shell>().Init(ram, string.Empty);

        Destroy(tempShell, 5);
    }
    /// <summary>
    /// Same ejection as CreateShell, using the grenade shell prefab and points and passing the
    /// grenade shell sound name.
    /// </summary>
    private void CreateGrenadeShell()
    {
        GameObject shell = Instantiate(GrenadeShellPrefab);
        shell.transform.position = GrenadeShellPoint.position;
        shell.transform.rotation = GrenadeShellPoint.rotation;
        float ram = UnityEngine.Random.Range(-50f, 50f);

        shell.transform.rotation = shell.transform.rotation * Quaternion.Euler(new Vector3(0, 0, ram));

        shell.GetComponent<Rigidbody2D>().AddForce((GrenadeShellPoint.position - GrenadeDirct.position)
            * (-600) + new Vector3(UnityEngine.Random.Range(-100f, 100f), 0, 0));
        shell.GetComponent<Shell>().Init(ram, AudioName.GrenadeShellName);

        Destroy(shell, 5);
    }
    /// <summary>
    /// Spawns the active slot's cartridge or magazine prefab at the given transform, or at
    /// cartridgePoint. It pushes it with 200 * startPower opposite its up direction and removes it
    /// after 5 seconds.
    /// </summary>
    private void CreateCartridge(Transform pos = null, float startPower = 0, float invokeTime = 0.3f)
    {
        if (pos == null)
        {
            GameObject cartridge = Instantiate(cartridges[weaponIndex]);

            cartridge.transform.position = cartridgePoint.position;
            cartridge.transform.rotation = cartridgePoint.rotation;

            // A start power of 0 spawns it with no push.
            cartridge.GetComponent<Rigidbody2D>().AddForce(cartridge.transform.up * (-200) * startPower);
            cartridge.GetComponent<Cartridge>().Init(invokeTime, string.Empty);
            Destroy(cartridge, 5);
        }
        else
        {
            GameObject cartridge = Instantiate(cartridges[weaponIndex]);

            cartridge.transform.position = pos.position;
            cartridge.transform.rotation = pos.rotation;

            cartridge.GetComponent<Rigidbody2D>().AddForce(cartridge.transform.up * (-200) * startPower);
            cartridge.GetComponent<Cartridge>().Init(invokeTime, string.Empty);
            Destroy(cartridge, 5);
        }

    }
    /// <summary>
    /// Replaces the body with a ragdoll at the player's position under the same parent, once per
    /// player.
    /// </summary>
    private void DieEnd()
    {
        if (!ragOver)
        {
            ragOver = true;
            GameObject ragDoll = Instantiate(RagDollPrefab);
            ragDoll.transform.parent = transform.parent;
            ragDoll.transform.position = transform.position;
            PlayerRagDoll js_RagDoll = ragDoll.GetComponent<PlayerRagDoll>();
            js_RagDoll.SetOwner(gameObject);
        }
    }

    /// <summary>
    /// Replay hp is a fraction of the maximum, so 0.5 with 20 max hp gives 10. HitAnima then plays
    /// the matching hit or death animation.
    /// </summary>
    public void SetHpByReplay(float hp)
    {
        _hp = hp * _maxHP;
        HitAnima();
    }

    /// <summary>
    /// Stops the current muzzle flash if one exists.
    /// </summary>
    private void UnFlash()
    {
        if (currFlashPoint != null)
        {
            currFlashPoint.GetComponent<BulletFlash>().Stop();
        }
    }
    /// <summary>
    /// Only the dual pistols use the second flash, and it stops the same shared clone.
    /// </summary>
    private void UnFlashSecond()
    {
        if (weaponIndex + 1 == (int)WeaponType.Pistol45s)
            if (currFlashPoint != null)
                currFlashPoint.GetComponent<BulletFlash>().Stop();
    }
}
