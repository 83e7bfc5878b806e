/*
 * Maps sound names to the clip names to play, and picks one numbered variant for sounds that come
 * in several takes. Each multi-take sound pairs a public name field with a private count, and
 * GetAudioByIndex joins the name to a number from 1 to that count, so Zombie_Cry with count 17
 * yields Zombie_Cry1 to Zombie_Cry17. Sounds with no count are single names used as they stand,
 * and GetAudioByIndex does not accept them. The class also builds the path of a text audio list
 * under the project data folder and holds further fixed names used elsewhere.
 */
using UnityEngine;

public class AudioName
{
    /// <summary>
    /// Built once, when the class is first used, from Unity's data folder. AudioTextPath appends
    /// the list's relative path and extension to it, so the slash belongs at the end of this prefix
    /// and not at the start of the relative part.
    /// </summary>
    public static string audioTextPathPrefix = Application.dataPath + "/Resources/";

    #region *_BeHit
    /// <summary>
    /// Each line pairs a sound name with the number of its numbered variants. Only GetAudioByIndex
    /// reads the count, so a new multi-take sound needs both fields and a branch there.
    /// </summary>
    public static string GlassBeHit = "Glass_BeHit"; static int GlassBeHitCount = 3;
    public static string BreakingGlass = "BreakingGlass"; static int BreakingGlassCount = 5;
    public static string MissHit = "MissHit"; static int MissHitCount = 4;
    public static string WoodBeHit = "Wood_BeHit"; static int WoodBeHitCount = 1;
    public static string MetalBeHit = "Metal_BeHit"; static int MetalBeHitCount = 6;
    public static string EEBeHit = "EE_BeHit"; static int EEBeHitCount = 2;
    #endregion

    #region *_Cry
    public static string ZombieBeHit = "Zombie_BeHit"; static int ZombieBeHitCount = 8;
    public static string ZombieCry = "Zombie_Cry"; static int ZombieCryCount = 17;
    public static string ZombieFlow = "Zombie_Flow"; static int ZombieFlowCount = 2;
    /// <summary>
    /// The Titan names have no count, so GetAudioByIndex logs them as not found and returns an
    /// empty string; use them directly.
    /// </summary>
    public static string TitanLand = "TitanLand" ;
    public static string TitanAtt = "TitanAtt";
    public static string TitanDeath = "TitanDeath";
    public static string TitanFootStep = "TitanFootStep";
    public static string ManCry = "Man_Cry"; static int ManCryCount = 3;
    public static string SurvivorHit = "survivorHit"; static int SurvivorHitCount = 7;
    public static string SurvivorDeath = "survivorDeath"; static int SurvivorDeathCount = 4;
    public static string WomanCry = "Woman_Cry"; static int WomanCryCount = 3;
    #endregion

    #region UI
    public static string UIClick = "UIClick"; static int UIClickCount = 1;
    public static string UNUIClick = "UNUIClick"; static int UNUIClickCount = 1;
    public static string Star = "Star"; static int StarCount = 3;
    #endregion

    #region
    /// <summary>
    /// Names in this region without a count, such as tapSmall or BigBoom, are single clips. Only
    /// the names paired with a count are known to GetAudioByIndex.
    /// </summary>
    public static string tapSmall = "tapSmall";
    public static string tapBig = "tapBig";
    public static string BigBoom = "BigBoom";
    public static string WoodBread = "Wood_Break"; static int WoodBreadCount = 1;
    public static string WoodDebris = "WoodDebris";
    public static string BalloonPop="BalloonPop";
    public static string CanWallDeath = "canWallDeath";
    public static string Freeze = "freeze";static int FreezeCount = 3;
    public static string ElevatorMoveLoop = "ElevatorMoveLoop";
    public static string ElevatorTurn = "ElevatorTurn";
    public static string Watu = "watu"; static int WatuCount = 2;
    public static string ParachuteOpen = "ParachuteOpen";
    public static string ParachuteClose = "ParachuteClose";
    public static string Suvivor_Pistol = "Suvivor_PistolFire";
    public static string Suvivor_Sub = "Suvivor_Sub";
    public static string Suvivor_Shot = "Suvivor_Shot";
    public static string Sniper02_Fire = "sniper02_fire";
    public static string Sniper02_Reload = "sniper02_reload";
    public static string Multikill_T = "Multikill_T"; static int Multikill_TCount = 8;
    public static string Multikill_CT = "Multikill_CT"; static int Multikill_CTCount = 8;
    public static string FIrstKill = "FIrstKill"; static int FIrstKillCount = 1;
    public static string Grenadekill_T = "Grenadekill_T"; static int Grenadekill_TCount = 1;
    public static string Grenadekill_CT = "Grenadekill_CT"; static int Grenadekill_CTCount = 1;
    public static string Headshot_CT = "Headshot_CT"; static int Headshot_CTCount = 1;
    public static string Headshot_T = "Headshot_T"; static int Headshot_TCount = 1;
    public static string Knifekill_T = "Knifekill_T"; static int Knifekill_TCount = 1;
    public static string Knifekill_CT = "Knifekill_CT"; static int Knifekill_CTCount = 1;
    public static string HeadDing = "HeadDing"; static int HeadDing_Count = 2;

    #endregion

    #region

    /// <summary>
    /// Only the names followed by a count line are usable through GetAudioByIndex. The others, such
    /// as AbominationJump or BossWarning, are single clips.
    /// </summary>
    public static string AbominationDeath1 = "AbominationDeath1";
    public static string AbominationJump = "AbominationJump";
    public static string AbominationSpawn1 = "AbominationSpawn1";
    public static string AbominationThrowRock = "AbominationThrowRock";
    public static string RockFall = "RockFall";

    public static string AbominationAttackSlam = "AbominationAttackSlam";
    static int AbominationAttackSlam_Count = 3;
    public static string AbominationDamageTaken = "AbominationDamageTaken";
    static int AbominationDamageTaken_Count = 2;
    public static string AbominationFootstep = "AbominationFootstep";
    static int AbominationFootstep_Count = 2;
    public static string AbominationLand = "AbominationLand";
    static int AbominationLand_Count=3;

    public static string BossWarning = "BossWarning";
    public static string BossWarning2 = "BossWarning2";

    public static string ZombieWomanAttack = "ZombieWomanAttack";
    static int ZombieWomanAttack_Count = 2;
    public static string ZombieWomanSpawn = "ZombieWomanSpawn";
    static int ZombieWomanSpawn_Count = 2;
    public static string ZombieAttack = "ZombieAttack";
    static int ZombieAttack_Count = 9;
    public static string ZombieDeath = "ZombieDeath";
    static int ZombieDeath_Count = 5;
    public static string ZombiesSpawn = "ZombiesSpawn";
    static int ZombiesSpawn_Count = 8;

    public static string ZombiesLong = "ZombiesLong";


    public static string ZombieFloater = "ZombieFloater1";
    public static string Gasgrenade = "gasgrenade";
    /// <summary>
    /// The value, headShot, differs from the field name, and there is no count, so this string is
    /// used directly.
    /// </summary>
    public static string ZoombieFloaterLand = "headShot";
    public static string BlueBossStart = "blueBossStart";
    public static string BlueBossBlink = "blueBlink";
    static int BlueBossBlink_Count = 3;
    public static string BallBossShield = "ballBossShield";
    public static string BallBossMove = "ballBossMove";
    static int BallBossMove_Count = 2;
    #endregion

    public static string MainMenu = "MainScene_BG";
    public static string Loading = "Loading_BG";

    public static string GameSceneBaseName = "GameScene";
    public static string GameSceneEndName = "_BG";
    public static string BGAStartName = "A_";

    public static string BulletCasingName="BulletCasing";
    public static string SperryBallMachineGunName = "SperryBallMachineGun";
    public static string MG42ReloadingName = "MG42Reloading";
    public static string Ak47Name="Ak47";
    public static string Ak47ReloadingName = "Ak47Reloading";
    public static string M4A1Name="M4A1Fire";
    public static string AUGName = "AUGFire";
    public static string ScarlName = "ScarlFire";
    public static string MauserRifleName = "MauserRifle";

    public static string GrenadeFireName = "GrenadeFire";
    /// <summary>
    /// Static initializers run in textual order, so both aliases copy GrenadeFireName's value here.
    /// Assigning GrenadeFireName later does not change them.
    /// </summary>
    public static string GrenadeShellName = GrenadeFireName;
    public static string GrenadeBombName = GrenadeFireName;

    public static string FlamethrowerName = "Flamethrower";
    public static string FlameThrowerEndName = "FlameThrowerEnd";
    public static string FlameThrowerStartName = "FlameThrowerStart";

    public static string GrenadeLauncherName = "GrenadeLauncher";
    public static string grenadeDropName = "grenadeDrop";

    public static string MauserName = "Mauser";
    public static string magnum_357Name = "magnum_357";
    public static string MauserReloadingName = "MauserReloading";
    public static string MauserShootName = "MauserShoot";
    public static string Pistol9mm_reloadingName = "9mm_reloading";
    public static string Pistol9mm_shotName = "9mm_shot";
    public static string PistolOnFloorName = "PistolOnFloor";
    public static string DualPistolsReloadingName = "DualPistolsReloading";

    public static string MissileLaunchName = "MissileLaunch";

    public static string rocketDeployName = "rocketDeploy";
    public static string RocketLauncherReloadingName = "RocketLauncherReloading";
    
    public static string SchmeisserShootName = "SchmeisserShoot";
    public static string TommygunName = "tommygun";
    public static string Tommygun_reloadingName = "tommygun_reloading";

    public static string Shotgun_pumpactionName = "shotgun_pumpaction";
    public static string Shotgun_reloadingName = "shotgun_reloading";
    public static string ShotgunShell1Name = "ShotgunShell1"; 
    public static string ShotgunShell2Name = "ShotgunShell2";

    public static string Spas21Name = "Spas21";
    public static string Spas21CockingName = "Spas21Cocking";
    public static string Spas_reloadingName = "Spas_reloading";
    public static string LowAmmoName = "LowAmmo";

    public static string CarAcceleratesName = "CarAccelerates";
    public static string carDoorOpenCloseName = "carDoorOpenClose";
    public static string CarEngineIdleName= "CarEngineIdle";
    public static string carSkidBrakeName = "carSkidBrake";
    public static string CarStartsStopsName = "CarStartsStops";

    /// <summary>
    /// Const values are compiled into callers, while audioTextPathPrefix is a settable static, so
    /// only the prefix can change at run time.
    /// </summary>
    public const string audioTextPathMiddlefix = "Framework/audiolist";
    public const string audioTextPathPostfix = ".txt";
    /// <summary>
    /// Joins the parts with no separators added: dataPath + /Resources/ + Framework/audiolist +
    /// .txt gives dataPath/Resources/Framework/audiolist.txt.
    /// </summary>
    public static string AudioTextPath {
        get {
            return audioTextPathPrefix + audioTextPathMiddlefix + audioTextPathPostfix;
        }
    }

    /// <summary>
    /// Returns the sound name plus a variant number. Index -1 picks a random variant, and an index
    /// above the count is clamped to the count with a warning. An unknown name logs an error and
    /// returns an empty string. The name must equal the current value of one of the paired fields.
    /// </summary>
    public static string GetAudioByIndex(string name,int index=-1) {
        string res= null;
        int count = 0;
        // String == compares by value, so any string equal to a field's value matches. The first
        // matching branch sets res to the name and count to that sound's variant count; a name
        // with no branch leaves res null.
        if (name == GlassBeHit) { res = name; count = GlassBeHitCount; }
        else if (name == ManCry) { res = name; count = ManCryCount; }
        else if (name == WomanCry) { res = name; count = WomanCryCount; }
        else if (name == ZombieCry) { res = name; count = ZombieCryCount; }
        else if (name == ZombieBeHit) { res = name; count = ZombieBeHitCount; }
        else if (name == UIClick) { res = name; count = UIClickCount; }
        else if (name == UNUIClick) { res = name; count = UNUIClickCount; }
        else if (name == Star) { res = name; count = StarCount; }
        else if (name == WoodBeHit) { res = name; count = WoodBeHitCount; }
        else if (name == MetalBeHit) { res = name; count = MetalBeHitCount; }
        else if (name == EEBeHit) { res = name; count = EEBeHitCount; }
        else if (name == ZombieFlow) { res = name; count = ZombieFlowCount; }
        else if (name == WoodBread) { res = name; count = WoodBreadCount; }
        else if (name == FIrstKill) { res = name; count = FIrstKillCount; }
        else if (name == Multikill_T) { res = name; count = Multikill_TCount; }
        else if (name == Multikill_CT) { res = name; count = Multikill_CTCount; }
        else if (name == Headshot_T) { res = name; count = Headshot_TCount; }
        else if (name == Headshot_CT) { res = name; count = Headshot_CTCount; }
        else if (name == Grenadekill_T) { res = name; count = Grenadekill_TCount; }
        else if (name == Grenadekill_CT) { res = name; count = Grenadekill_CTCount; }
        else if (name == Knifekill_T) { res = name; count = Knifekill_TCount; }
        else if (name == Knifekill_CT) { res = name; count = Knifekill_CTCount; }
        else if (name == HeadDing) { res = name; count = HeadDing_Count; }
        else if (name == MissHit) { res = name; count = MissHitCount; }
        else if (name == AbominationAttackSlam) { res = name; count = AbominationAttackSlam_Count; }
        else if (name == AbominationDamageTaken) { res = name; count = AbominationDamageTaken_Count; }
        else if (name == AbominationFootstep) { res = name; count = AbominationFootstep_Count; }
        else if (name == AbominationLand) { res = name; count = AbominationLand_Count; }
        else if (name == ZombieWomanAttack) { res = name; count = ZombieWomanAttack_Count; }
        else if (name == ZombieWomanSpawn) { res = name; count = ZombieWomanSpawn_Count; }
        else if (name == ZombieAttack) { res = name; count = ZombieAttack_Count; }
        else if (name == ZombieDeath) { res = name; count = ZombieDeath_Count; }
        else if (name == ZombiesSpawn) { res = name; count = ZombiesSpawn_Count; }
        else if (name == BreakingGlass) { res = name; count = BreakingGlassCount; }
        else if (name == Freeze) { res = name; count = FreezeCount; }
        else if (name == Watu) { res = name; count = WatuCount; }
        else if (name == SurvivorHit) { res = name; count = SurvivorHitCount; }
        else if (name == SurvivorDeath) { res = name; count = SurvivorDeathCount; }
        else if (name == BallBossMove) { res = name; count = BallBossMove_Count; }
        else if (name == BlueBossBlink) { res = name; count = BlueBossBlink_Count; }
        // Unknown names return string.Empty rather than null, after logging the error.
        if (res == null) {
            OBTETIA.Util.OBTETIA_Debug.LogError(name+" cant find");
            return string.Empty;
        }

        
        // Clamps to the highest variant: GetAudioByIndex with Glass_BeHit and index 5 finds count
        // 3, logs a warning and returns Glass_BeHit3. Only indices above the count are caught
        // here.
        if (index > count)
        {
            OBTETIA.Util.OBTETIA_Debug.LogWarning(name + " only has " + count);
            return res+count;
        }

        // Unity's integer Random.Range excludes its upper bound, hence count + 1: for Star, with
        // count 3, the pick is 1, 2 or 3.
        if (index == -1) index = UnityEngine.Random.Range(1, count + 1);
        // Any other index is appended unchanged, so callers must keep indices within 1 to count; 0
        // or another negative gives a name such as Star0.
        return res+index;
    }

}
