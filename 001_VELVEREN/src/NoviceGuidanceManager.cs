/*
 * Keeps one current shop guide in currState and a list of finished guides that this class only
 * adds to. Show sets the current guide and asks UIManager to display it; End clears it, marks it
 * finished and hides the menu. The outside Check and End calls drive the order of steps. The
 * in-game enders bypass currState entirely and only touch GameUIManager and the time scale.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手指引: 商店中一次只显示一个指引 (BUY_GUN, LEVEL_UP, START_GAME, CHANGE_LEFT), 完成后本次运行不再显示;
/// 买枪先于升级, 买完指向升级, 升级完指向开始
/// 游戏中的指引 (FAST_SHOOT, TAP_PROP, TAP_PROP2) 完成时收起, 并恢复指引造成的慢放
/// </summary>
public class NoviceGuidanceManager : UnityAllScenesSingleton<NoviceGuidanceManager>
{
    private NoviceGuidanceState currState = NoviceGuidanceState.NONE;
    private List<NoviceGuidanceState> finishedStates = new List<NoviceGuidanceState>();

    public NoviceGuidanceState GetCurrState()
    {
        return currState;
    }

    #region 商店指引
    public void BuyGunCheck()
    {
        // If the level-up guide is current while buying a gun was never finished, clearing
        // currState lets BUY_GUN take over; otherwise Show would refuse, because another guide is
        // current.
        if (currState == NoviceGuidanceState.LEVEL_UP && !finishedStates.Contains(NoviceGuidanceState.BUY_GUN))
        {
            currState = NoviceGuidanceState.NONE;
        }
        Show(NoviceGuidanceState.BUY_GUN, 1);
    }

    public void BuyGunEnd()
    {
        if (End(NoviceGuidanceState.BUY_GUN))
        {
            // 买下并装备之后 (下一帧)
            Invoke("NextShopStep", 0);
        }
    }

    void NextShopStep()
    {
        LevelUpCheck();
        StartGameCheck();
    }

    /// <summary>
    /// 当前武器有买得起的升级时, 指向第一个
    /// </summary>
    public void LevelUpCheck()
    {
        // Once the level-up guide is done, this goes straight on to the start-game guide.
        if (finishedStates.Contains(NoviceGuidanceState.LEVEL_UP))
        {
            StartGameCheck();
            return;
        }
        GameDataManager data = UnityAllScenesSingleton<GameDataManager>.Instance;
        int weaponIndex;
        WeaponData weapon = data.GetWeaponDatazByID(data.SelfData.ChooseWeapon, out weaponIndex);
        List<int> levels = data.GetPlayerWeaponListByID(weapon.ID);
        for (int i = 0; i < levels.Count; i++)
        {
            // The price grows with the current level. For example, with base 100, add count 50 and
            // level 2, the price is 100 + 50 * 2 = 200. The guide points at slot i only if that
            // level is below MainLevelUpCount and the coins cover it. If no slot qualifies,
            // nothing is shown here.
            int price = weapon.LevelUpBasePrice + weapon.LevelUpBasePriceAddCount * levels[i];
            if (levels[i] < DataManager.MainLevelUpCount && data.GetCoins() >= price)
            {
                Show(NoviceGuidanceState.LEVEL_UP, i);
                return;
            }
        }
    }

    public void LevelUpEnd()
    {
        if (End(NoviceGuidanceState.LEVEL_UP))
        {
            UIManager.Instance.HideLevelUp();
        }
    }

    public void StartGameCheck()
    {
        Show(NoviceGuidanceState.START_GAME, 1);
    }

    public void StartGameEnd()
    {
        if (End(NoviceGuidanceState.START_GAME))
        {
            UIManager.Instance.HideStartNG();
        }
    }

    public void StartChangeLeft()
    {
        Show(NoviceGuidanceState.CHANGE_LEFT, 1);
    }

    public void ChangeLeftEnd()
    {
        End(NoviceGuidanceState.CHANGE_LEFT);
    }

    private void Show(NoviceGuidanceState state, int index)
    {
        // 离开商店时被收起的当前指引, 回到商店再显示
        bool busy = currState != state || UIManager.Instance.NoviceGuidanceMenu.gameObject.activeSelf;
        // && binds tighter than ||. When START_GAME is current but its menu is hidden, busy is
        // false and the guide is shown again. When BUY_GUN is current and LEVEL_UP asks, busy is
        // true and the call is refused. A finished guide is always refused.
        if (currState != NoviceGuidanceState.NONE && busy || finishedStates.Contains(state))
        {
            return;
        }
        currState = state;
        UIManager.Instance.ShowNoviceGuidance(state, index);
    }

    private bool End(NoviceGuidanceState state)
    {
        // Ending a guide that is not current changes nothing and returns false, so the callers
        // hide their extra panels only when their own guide was showing.
        if (currState != state)
        {
            return false;
        }
        currState = NoviceGuidanceState.NONE;
        finishedStates.Add(state);
        UIManager.Instance.HideNoviceGuidance();
        return true;
    }
    #endregion

    #region 游戏中指引
    /// <summary>
    /// The three in-game enders behave identically and leave currState and finishedStates
    /// untouched.
    /// </summary>
    public void FastShootEnd()
    {
        GameGuidanceEnd();
    }

    public void TapPropEnd()
    {
        GameGuidanceEnd();
    }

    public void TapPropEnd2()
    {
        GameGuidanceEnd();
    }

    private void GameGuidanceEnd()
    {
        // Time.timeScale is reset to 1 only when the guide menu asked for slow motion; otherwise
        // the current scale is kept.
        if (GameUIManager.Instance.View.NoviceGuidanceMenu.NeedSlow)
        {
            Time.timeScale = 1;
        }
        GameUIManager.Instance.HideNoviceGuidance();
    }
    #endregion
}
