/*
 * Works out the coin reward at the end of a level. GetBasePart sets a base value from the player's
 * progress, GetMoneyCount scales it by whether the level is the next new one, and a Settlement
 * then adds enemy, hit-rate and HP bonuses. The Settlement setters must run in the order
 * GetMoneyCount uses, because every later part is derived from basePart.
 */
using UnityEngine;

public class ShopDataManager : UnityAllScenesSingleton<ShopDataManager>
{
    private const int startCount = 50;
    private const int fstPartCount = 50;
    private const int sedPartCount = 100;
    private const int trdPartCount = 200;

    private const int secLevelCount = 30;
    private const int trdLevelCount = 60;

    /// <summary>
    /// Thresholds in percent: the HP and hit-rate bonuses are paid only when the player's value is
    /// strictly above them.
    /// </summary>
    private int lowHPPercent = 50;
    private int lowHitRatePercent = 40;

    // member
    public int LowHPPercent {
        get {
            return lowHPPercent;
        }
    }
    public int LowHitRatePercent {
        get {
            return lowHitRatePercent;
        }
    }

    public override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start () {
	
	}

    public void Init()
    {

    }

    public Settlement GetMoneyCount(int totalEnemyCount, int totalKilledEnemyCount, int HPPercent, int HitRatePercent, bool isWin)
    {
        Settlement settlement = new Settlement();

        // Playing the next unplayed level (MaxLevelCount + 1) divides the base by 2; replaying a
        // cleared level divides it by 10. Example: base 550 gives 275 or 55.
        int baseRate;
        if (UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel ==
            UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount + 1)
        {
            baseRate = 2;
        }
        else
        {
            baseRate = 10;
        }
        settlement.SetBasePart(GetBasePart(), baseRate);
        settlement.SetEnemyPart(totalEnemyCount, totalKilledEnemyCount);
        settlement.SetHitRatePart(HitRatePercent, lowHitRatePercent);
        settlement.SetHPPart(HPPercent, lowHPPercent);
        settlement.SetTotalCount(isWin);

        // check if has extraCouns
        if (UnityAllScenesSingleton<GameDataManager>.Instance.currChooseLevel ==
            UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount + 1)
        {
            Debug.Log("ExtraCouns:" + UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).ExtraCouns);
            // Extra coins from the level data are added to both totalCount and basePart, but not
            // to totalCountFault.
            if (isWin)
            {
                settlement.totalCount += UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).ExtraCouns;
                settlement.basePart += UnityAllScenesSingleton<GameDataManager>.Instance.GetLevelData(-1).ExtraCouns;
            }
        }
        else
        {
            // Nothing
        }

        return settlement;
    }

    /// <summary>
    /// Tiered by levelCount = max level + 1: 50 per level below 30, 100 per level from 30, and 200
    /// per level from 60. The 1500 and 4500 offsets keep the tiers continuous, since 50×30 = 1500
    /// and 1500 + 100×30 = 4500. Example: levelCount 10 gives 50 + 500 = 550, and levelCount 35
    /// gives 50 + 1500 + 500 = 2050.
    /// </summary>
    public int GetBasePart()
    {
        int value = 50;
        int levelCount = UnityAllScenesSingleton<GameDataManager>.Instance.GetMaxLevelCount() + 1;
        if (levelCount >= 0 && levelCount < secLevelCount)
        {
            value += startCount * levelCount;
        }
        else if (levelCount >= secLevelCount && levelCount < trdLevelCount)
        {
            value += 1500 + sedPartCount * (levelCount - secLevelCount);
        }
        else if (levelCount >= trdLevelCount)
        {
            value += 4500 + trdPartCount * (levelCount - trdLevelCount);
        }
        else
        {
            // Reached only for a negative levelCount; it still returns the starting 50.
            Debug.LogError("Get max level count value wrong");
        }
        return value;
    }
}

/// <summary>
/// Holds the reward split for one settlement. totalCount includes basePart, while totalCountFault
/// is the same sum without basePart.
/// </summary>
public class Settlement
{
    public int basePart;
    public int totalCount;
    public int enemyPart;
    public int HPPart;
    public int HitRatePart;

    public int totalCountFault;

    public Settlement()
    {

    }

    public void SetBasePart(int basePart, int rate)
    {
        this.basePart = basePart / rate;
    }

    public void SetEnemyPart(int totalEnemyCount, int killEnemyCount)
    {
        // Integer math, multiplied before dividing. Example: base 275 with 8 of 10 killed gives
        // 220.
        enemyPart = basePart * killEnemyCount / totalEnemyCount;
    }

    public void SetHitRatePart(int HitRatePercent, int lowHitRatePercent) {
        // basePart / 2 is integer division before the float scaling. Example: base 275 at 80 %
        // gives 137 / 100 × 80 = 109.6, truncated to 109.
        HitRatePart = HitRatePercent > lowHitRatePercent ? (int)(basePart / 2 / 100f * HitRatePercent) : 0;
    }

    public void SetHPPart(int HPPercent, int lowHPPercent) {
        HPPart = HPPercent > lowHPPercent ? (int)(basePart / 2 / 100f * HPPercent) : 0;
    }

    public void SetTotalCount(bool isWin)
    {
        totalCount = basePart + enemyPart + HPPart + HitRatePart;
        totalCountFault = enemyPart + HPPart + HitRatePart;
    }
}
