/*
 * Holds the game scene's UI references: HUD roots, weapon and battle display, survivor counts,
 * wave slider, pause, settlement, guidance, tips, boss warning and replay panels. Most members are
 * plain references. The class's own logic is small. Init must run before the cached
 * NoviceGuidanceMenu, starting cell width and slider items are read. Two helpers toggle Buttons
 * and Info together, and a lookup maps a boss EnemyType to a BossWarningImages sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameSceneUIView : MonoBehaviour
{

    public GameObject AllUIRoot;
    public GameObject GameUIRoot;

    public Image WeaponImage;
    public Text WeaponNameText;

    /// <summary>
    /// 战斗力
    /// </summary>
    public Image BattleImage;
    public string BattleTextFullColor= "FFFFFFFF";
    public string BattleTextEmptyColor = "AD1713FF";
    public Text BattleTextFront;
    public Text BattleTextBack;

    public Text TotalSurvivorText;
    public Text CurrSurvivorText;

    /// <summary>
    /// 进度条
    /// </summary>
    public GameObject GameWaveSlider;
    [HideInInspector]
    public Queue<float> DamageQueue;

    public GridLayoutGroup GameWaveSliderGrip;
    public GameObject GameWaveSliderItem;

    public Transform GameWaveSliderFaill;
    public Transform GameWaveSliderFaillStartPoint;
    public Transform GameWaveSliderFaillEndPoint;

    public Image GameWaveSliderImage;
    [HideInInspector]
    public float GameWaveSliderImageTargetPer;

    /// <summary>
    /// Hidden from the Inspector because Init fills it from GameWaveSliderGrip's children at
    /// runtime.
    /// </summary>
    [HideInInspector]
    public GameWaveSliderItem[] GameWaveSliderItemItems;
    /// <summary>
    /// The cell width of GameWaveSliderGrip as it was when Init ran, kept as the starting value.
    /// </summary>
    [HideInInspector]
    public float GameWaveSliderGripStartCellSizeX;

    public GameObject WaveTips;
    public Text WaveTipsText;
    public Text WaveTextSliderText;

    public GameObject LevelTips;
    public Text LevelTipsText;

    public Text HitDamageText;
    public GameObject Buttons;

    public GameObject Info;

    /// <summary>
    /// 暂停UI
    /// </summary>
    public GameObject PauseUIRoot;
    public Text PauseTitle;
    public GameObject PauseResume;
    public GameObject PauseHome;
    public GameObject PauseClose;
    public GameObject PauseRetry;

    /// <summary>
    /// 结算UI
    /// </summary>
    public GameObject SettlementUIRoot;
    public Text SettlementTitle;
    public GameObject SettlementNext;
    public GameObject SettlementRetry;
    public GameObject SettlementBack;
    public GameObject SettlementSightWin;
    public GameObject SettlementSightFailed;
    public GameObject SettlementBG;
    //New Object
    public SettlementItem settlementItem;

    //UI1
    public GameObject KillCount;
    public Text KillCountText;
    public GameObject KillCountSet;

    //UI2
    public GameObject SurvivorHP;
    public Text SurvivorHPText;
    public GameObject SurvivorHPSet;

    //UI3
    public GameObject HitRate;
    public Text HitRateText;
    public GameObject HitRateSet;

    //UI4
    public GameObject Reward;
    public Text RewardText;

    /// <summary>
    /// 新手引导UI
    /// </summary>
    public GameObject NoviceGuidanceMenuUIRoot;
    public GameObject FastTouchNG;
    public GameObject PressTouchNG;
    public GameObject TapPropNG;
    /// <summary>
    /// Hidden from the Inspector; Init fetches it from NoviceGuidanceMenuUIRoot.
    /// </summary>
    [HideInInspector]
    public NoviceGuidance NoviceGuidanceMenu;

    /// <summary>
    /// 通用提示UI
    /// </summary>
    public GameObject TipsUIRoot;
    public GameObject TipsUIBG;
    public Text TipsUITitle;

    /// <summary>
    /// boss预警
    /// </summary>
    public GameObject BossWarning;
    public Image BossWarningImage;
    public Sprite[] BossWarningImages;

    /// <summary>
    /// 回放UI
    /// </summary>
    public GameObject ReplayUIRoot;
    public Text ReplayLevelStatusText;

    public Transform Particles;

    public GameObject HeadShoot;
    public GameObject DamageUI;
    public Image HPSlider;

    /// <summary>
    /// Hides only Buttons and Info; AllUIRoot and GameUIRoot keep their current state.
    /// </summary>
    public void HideSceneUI()
    {
        Buttons.SetActive(false);
        Info.SetActive(false);
    }

    /// <summary>
    /// Reverses HideSceneUI by reactivating the same two objects.
    /// </summary>
    public void ShowSceneUI()
    {
        Buttons.SetActive(true);
        Info.SetActive(true);
    }

    /// <summary>
    /// Must run before NoviceGuidanceMenu, GameWaveSliderGripStartCellSizeX or
    /// GameWaveSliderItemItems are used. GetComponentsInChildren without includeInactive returns
    /// only active items, and the array is a snapshot, so items added or activated later are not in
    /// it.
    /// </summary>
    public void Init() {
        NoviceGuidanceMenu = NoviceGuidanceMenuUIRoot.GetComponent<NoviceGuidance>();
        GameWaveSliderGripStartCellSizeX = GameWaveSliderGrip.cellSize.x;
        GameWaveSliderItemItems = GameWaveSliderGrip.GetComponentsInChildren<GameWaveSliderItem>();
    }

    /// <summary>
    /// Requires BossWarningImages to hold at least six sprites. The three NAZI titan variants share
    /// index 5. Any type not listed falls back to index 0, the same sprite as MAN_BOSS_ZOMBIE; for
    /// example TITAN_BOSS_ZOMBIE gives index 1.
    /// </summary>
    public Sprite GetBossSpriteByEnemyType(EnemyType type) {
        if (type == EnemyType.MAN_BOSS_ZOMBIE) {
            return BossWarningImages[0];
        } else if (type == EnemyType.TITAN_BOSS_ZOMBIE) {
            return BossWarningImages[1];
        } else if (type == EnemyType.CRAZY_STAND_SOLDER_ZOMBIE) {
            return BossWarningImages[2];
        } else if (type == EnemyType.SPERRY_BALL_TURRET_BOSS) {
            return BossWarningImages[3];
        } else if (type == EnemyType.BLURMAN_BOSS) {
            return BossWarningImages[4];
        } else if (type == EnemyType.NAZI_TITAN_ZOMBIE_TIMELIMIT
            || type == EnemyType.NAZI_TITAN_ZOMBIE_STEP1
            || type == EnemyType.NAZI_TITAN_ZOMBIE_STEP2) {
            return BossWarningImages[5];
        }
        return BossWarningImages[0];
    }
}
