/*
 * Runs the weapon shop screen. Init wires the buttons once, then on every enable picks a weapon to
 * point at, possibly with a slow scroll to a tip marker. After that, each frame ReflashWeaponData
 * reads the weapon the carousel (view.WeaponShow) shows into weaponData, and ReflashUI redraws the
 * price, name, buy/equip/level-up panels, page arrows, start button and level label from it.
 * Buying and upgrading spend coins through GameDataManager and write stat levels into the
 * per-weapon list it returns. weaponData must be refreshed before ReflashUI or any click reads it,
 * and forceMapButton keeps the start button hidden across refreshes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopMenu : MenuBase {

    /// <summary>
    /// Fetched from this GameObject in Init; ShowBack treats a null view as Init not having run
    /// yet.
    /// </summary>
    private ShopView view;
    /// <summary>
    /// One more than the index GetWeaponDatazByID gives back, so it is one-based.
    /// </summary>
    int currWeaponIndex = 0;
    /// <summary>
    /// After a refresh this is the weapon type the carousel shows; inside Init it briefly holds the
    /// best weapon for the current coins.
    /// </summary>
    int currWeaponID = 0;
    /// <summary>
    /// Every price and stat read in this class uses this, so it follows the carousel only as fresh
    /// as the last ReflashWeaponData or ReflashUI.
    /// </summary>
    WeaponData weaponData;

    /// <summary>
    /// Set by HideStart so ReflashUI stops showing MapButton; cleared by ShowStart, or by ReflashUI
    /// when the shown weapon is not both equipped and owned.
    /// </summary>
    bool forceMapButton = false;

    /// <summary>
    /// OnEnable calls this every time the menu opens, so the hasInit block adds listeners only once
    /// while the weapon selection below runs on every open.
    /// </summary>
    public override void Init()
    {
        if(!hasInit)
        {
            hasInit = true;

            view = GetComponent<ShopView>();
            view.InitView();
            view.WeaponShow.Init();

            AddButton(view.BackButton, () =>
            {
                // Every handler ignores clicks while the carousel is dropping, so weaponData
                // cannot change under a purchase.
                if(!view.WeaponShow.IsDropping)
                {
                    PlayClickAudio();
                    OnBackButtonClick(view.BackButton);
                }
            });

            AddButton(view.MapButton, () =>
            {
                if(!view.WeaponShow.IsDropping)
                {
                    PlayClickAudio();
                    OnMapButtonClick(view.MapButton);
                }
            });

            AddButton(view.PrevPageButton, () =>
            {
                // Paging is also blocked while isUnuseful is set through HideBack.
                if(!view.WeaponShow.IsDropping&&!view.WeaponShow.isUnuseful)
                {
                    PlayClickAudio();
                    OnLeftButtonClick(view.PrevPageButton);
                }
            });

            AddButton(view.NextPageButton, () =>
            {
                if(!view.WeaponShow.IsDropping&&!view.WeaponShow.isUnuseful)
                {
                    PlayClickAudio();
                    OnRightButtonClick(view.NextPageButton);
                }
            });

            AddButton(view.BuyButton, () =>
            {
                if(!view.WeaponShow.IsDropping)
                {
                    PlayClickAudio();
                    OnBuyButtonClick(view.BuyButton);
                }
            });

            AddButton(view.EquipButton, () =>
            {
                if(!view.WeaponShow.IsDropping)
                {
                    PlayClickAudio();
                    OnEquipButtonClick();
                }
            });
            
            // The empty handler lets MainMask take clicks without action; SetUntouchable shows it
            // during the slow tip scroll and SlowMoveEnd hides it.
            AddButton(view.MainMask, () =>
            {

            });

            WeaponLevelUpItemView[] views = view.ItemViews;
            for(int t = 0; t < views.Length; t++)
            {
                // Copied per iteration because a lambda capturing the for variable t would see its
                // last value; each closure keeps its own item view.
                WeaponLevelUpItemView itemView = views[t];
                AddButton(itemView.BuyButton, () =>
                {
                    if(!view.WeaponShow.IsDropping)
                    {
                        PlayClickAudio();
                        OnLevelUpClick(itemView.BuyButton);
                    }
                });
            }
        }

        // Hidden by default; only the two branches below that call NewTipsButtonShow bring it
        // back.
        view.NewTipsButton.SetActive(false);

        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.LevelUpCheck();
        // The tip is skipped only when the best weapon for the current coins is already equipped
        // and owned; otherwise guidance runs and the tip scrolls to that weapon.
        currWeaponID = (int)view.WeaponShow.GetBestWeaponType(UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins());
        if(currWeaponID==UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon)
        {
            if(UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(currWeaponID))
            {
                view.NewTipsButton.SetActive(false);
            }
            else
            {
                UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.BuyGunCheck();
                NewTipsButtonShow((WeaponType)currWeaponID);
            }
        }
        else
        {
            UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.BuyGunCheck();
            NewTipsButtonShow((WeaponType)currWeaponID);
        }
      
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.StartGameCheck();

        // After the tip logic the selection returns to the equipped weapon, which the carousel is
        // told to drop to.
        currWeaponID = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon;
        weaponData = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(currWeaponID, out currWeaponIndex);
        currWeaponIndex++;

        view.WeaponShow.DropTo((WeaponType)currWeaponID);

        ReflashWeaponData();
        ReflashUI();
    }

    public void HideBack()
    {
        view.WeaponShow.SetUnuseful(true);
    }

    public void ShowBack()
    {
        // Lets ShowBack work even if it is called before OnEnable has initialised the view.
        if(view == null)
        {
            this.Init();
        }
        view.WeaponShow.SetUnuseful(false);
    }

    void OnEnable()
    {
        Init();
    }
    /// <summary>
    /// Guidance follows CheckChooseLeft every frame, and the full refresh here is what keeps the
    /// panels matched to the carousel after paging.
    /// </summary>
    void Update()
    {
        if(this.CheckWeaponChooseLeft())
        {
            UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.StartChangeLeft();
        }
        else
        {
            UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.ChangeLeftEnd();
        }
        ReflashWeaponData();
        ReflashUI();
    }
    /// <summary>
    /// The sender's GameObject name must be a digit 0 to 3 picking the stat (damage, head-shot
    /// rate, ammo, reload, in the order CheckAndSetWeapon uses); int.Parse throws on any other
    /// name.
    /// </summary>
    void OnLevelUpClick(GameObject sender)
    {
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.LevelUpEnd();
        float[] weaponDatazList = new float[] { weaponData.Damage, weaponData.HeadShotRate, weaponData.AmmunitionCount, weaponData.ReloadSpeed };
        float[] weaponDatazAddCountList = new float[] { weaponData.DamageAddCount, weaponData.HeadShotRateAddCount, weaponData.AmmunitionCountAddCount, weaponData.ReloadSpeedAddCount };
        int index = int.Parse(sender.name);
        List<int> playerWeaponDatazList = UnityAllScenesSingleton<GameDataManager>.Instance.GetPlayerWeaponListByID(weaponData.ID);
        int playerWeaponDatazListCount = playerWeaponDatazList[index];
        // Levels run 0 to 4, matching the four slider objects per stat drawn in CheckAndSetWeapon.
        if(playerWeaponDatazListCount>=4)
        {
            Debug.LogError("level max!");
        }
        else if(playerWeaponDatazListCount<0)
        {
            Debug.LogError("level min!");
        }
        else
        {
            // Cost grows linearly with the current level: base 100, step 50 at level 2 gives 100 +
            // 50 × 2 = 200.
            int currPrice = weaponData.LevelUpBasePrice + weaponData.LevelUpBasePriceAddCount * playerWeaponDatazListCount;
            if(UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins()>= currPrice)
            {
                // The new level goes into the list returned for this weapon; no separate save call
                // is made here.
                playerWeaponDatazList[index] = playerWeaponDatazListCount + 1;
                MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), transform.parent, true, false);
                // Charging is done by passing the negated price.
                UnityAllScenesSingleton<GameDataManager>.Instance.SetCoins(-currPrice);
            }
            else
            {
                // Too few coins flashes the coin counter and plays the reject sound instead.
                UIManager.Instance.UserInfoMenu.SetGlodTextFlash();
                MyAudioManager.Instance.Play(AudioName.UNUIClick, transform.parent, true, false);
            }
        }
        ReflashUI();
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.LevelUpCheck();
    }

    /// <summary>
    /// Buys only when the weapon is not owned and coins cover Price; whenever the weapon is owned
    /// afterwards, whether just bought or earlier, it is equipped.
    /// </summary>
    public void OnBuyButtonClick(GameObject sender)
    {
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.BuyGunEnd();
        view.NewTipsButton.SetActive(false);
        if(!UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(weaponData.ID))
        {
            if(UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins() >= weaponData.Price)
            {
                UnityAllScenesSingleton<GameDataManager>.Instance.SetCoins(-weaponData.Price);
                UnityAllScenesSingleton<GameDataManager>.Instance.SetPlayerWeaponList(weaponData.ID);
            }
        }
        else
        {
            Debug.Log("try buy weapon which has already got!");
        }

        if(UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(weaponData.ID))
        {
            OnEquipButtonClick();
        }
        ReflashWeaponData();
        ReflashUI();
    }

    /// <summary>
    /// Index-based upgrade that caps at DataManager.MainLevelUpCount instead of 4 and does nothing,
    /// with no sound or flash, when capped or too poor.
    /// </summary>
    public void OnLevelUpButtonClick(int index)
    {
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.LevelUpEnd();
        List<int> playerWeaponDatazList = UnityAllScenesSingleton<GameDataManager>.Instance.GetPlayerWeaponListByID(weaponData.ID);
        int playerWeaponDatazListCount = playerWeaponDatazList[index];
        int price = weaponData.LevelUpBasePrice + weaponData.LevelUpBasePriceAddCount * playerWeaponDatazListCount;
        if(playerWeaponDatazListCount < DataManager.MainLevelUpCount && UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins()>=price)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.SetCoins(-price);
            playerWeaponDatazList[index] = playerWeaponDatazListCount + 1;
        }
        ReflashUI();
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.LevelUpCheck();
    }



    void OnBackButtonClick(GameObject sender)
    {
        Debug.Log("OnBackButtonClick");
        UIManager.Instance.ChangeUI(UIIndex.MainMenu, true);
    }

    /// <summary>
    /// Returns the level number ReflashUI last wrote.
    /// </summary>
    public string GetMapText()
    {
        return view.LevelCountText.text;
    }

    /// <summary>
    /// The next level is MaxLevelCount + 1, falling back to MaxLevelCount when that passes the
    /// total: with 30 levels and max 30, 31 &gt; 30 so level 30 is replayed.
    /// </summary>
    public void OnMapButtonClick(GameObject sender)
    {
        UnityAllScenesSingleton<NoviceGuidanceManager>.Instance.LevelUpEnd();
        Debug.Log("OnMapButtonClick");
        UnityAllScenesSingleton<GameDataManager>.Instance.InitLevelData();
        int waitToPlayLevelCount = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount + 1;
        OBTETIA.Util.OBTETIA_Debug.Log("OnLevelSelect " + waitToPlayLevelCount);
        if (waitToPlayLevelCount > UnityAllScenesSingleton<GameDataManager>.Instance.GetTotalLevelCount())
        {
            waitToPlayLevelCount = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount;
        }
        UnityAllScenesSingleton<GameDataManager>.Instance.SetCurrChooseLevel(waitToPlayLevelCount);
        UnityAllScenesSingleton<ReplayManager>.Instance.Init();
        UnityAllScenesSingleton<GameManager>.Instance.ChangeScene(SceneIndex.LoadingScene);
    }

    /// <summary>
    /// The carousel moves here; the next Update picks up the new weapon.
    /// </summary>
    void OnLeftButtonClick(GameObject sender)
    {
        view.WeaponShow.DropMoveLeft();
    }

    void OnRightButtonClick(GameObject sender)
    {
        view.WeaponShow.DropMoveRight();
    }

    /// <summary>
    /// Chooses one of three layouts: owned and equipped shows stat upgrades, owned only shows the
    /// equip button, not owned shows the price tinted by affordability.
    /// </summary>
    public void CheckAndSetWeapon()
    {
        int weaponIndex = weaponData.ID;
        if (UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(weaponIndex))
        {
            //玩家已获得
            if (weaponIndex == UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon)
            {
                view.LevelUpItems.SetActive(true);
                view.EquipButton.SetActive(false);
                view.PriceObj.SetActive(false);
                //玩家装备状态
                List<int> playerWeaponDatazList = UnityAllScenesSingleton<GameDataManager>.Instance.GetPlayerWeaponListByID(weaponIndex);
                float[] weaponDatazList = new float[] { weaponData.Damage, weaponData.HeadShotRate, weaponData.AmmunitionCount, weaponData.ReloadSpeed };
                float[] weaponDatazAddCountList = new float[] { weaponData.DamageAddCount, weaponData.HeadShotRateAddCount, weaponData.AmmunitionCountAddCount, weaponData.ReloadSpeedAddCount };
                string[] flagList = new string[] { "+", "+", "+", "-" };
                for (int t = 0; t < 4; t++)
                {
                    // Stored level for stat t; the loop assumes the list and ItemViews each hold
                    // at least four entries.
                    int currWeaponDatazListCount = playerWeaponDatazList[t];
                    view.ItemViews[t].PriceText.text = (weaponData.LevelUpBasePrice + weaponData.LevelUpBasePriceAddCount * currWeaponDatazListCount).ToString();
                    // Fills the first `level` sliders and clears the rest, so level 2 shows two of
                    // four bars.
                    for (int r = 0; r < currWeaponDatazListCount; r++)
                    {
                        view.ItemViews[t].SliderObjs[r].SetActive(true);
                    }
                    for (int r = currWeaponDatazListCount; r < 4; r++)
                    {
                        view.ItemViews[t].SliderObjs[r].SetActive(false);
                    }

                    // At level 4 the buy button and normal view give way to the max view.
                    if (currWeaponDatazListCount >= 4)
                    {
                        view.ItemViews[t].BuyButton.SetActive(false);
                        view.ItemViews[t].NormalViews.SetActive(false);
                        view.ItemViews[t].MaxView.SetActive(true);
                        view.ItemViews[t].CornerMark.SetActive(false);
                    }
                    else
                    {
                        view.ItemViews[t].BuyButton.SetActive(true);
                        view.ItemViews[t].NormalViews.SetActive(true);
                        view.ItemViews[t].MaxView.SetActive(false);
                        view.ItemViews[t].CornerMark.SetActive(true);
                        SetButtonClickable(view.ItemViews[t].BuyButton);
                        view.ItemViews[t].BGImage.color = view.ItemViews[t].StartColor;
                        if (view.ItemViews[t].BuyButton.GetComponent<ImageButtonView>().TargetImage != null)
                        {
                            view.ItemViews[t].BuyButton.GetComponent<ImageButtonView>().TargetImage.color = view.ItemViews[t].StartColor;
                        }
                    }
                    // Affordability tint is worked out for every stat, maxed ones included.
                    int currPrice = (weaponData.LevelUpBasePrice + weaponData.LevelUpBasePriceAddCount * currWeaponDatazListCount);
                    if (UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins() >= currPrice)
                    {
                        view.ItemViews[t].PriceText.color = Color.black;
                        view.ItemViews[t].CornerMark.SetActive(true);
                        view.ItemViews[t].BuyButton.GetComponent<ImageButtonView>().TargetImage.color = Color.white;
                    }
                    else
                    {
                        view.ItemViews[t].PriceText.color = Color.red;
                        view.ItemViews[t].CornerMark.SetActive(false);
                        // All items use item 0's NoMoneyColor hex string for the "too poor" tint.
                        view.ItemViews[t].BuyButton.GetComponent<ImageButtonView>().TargetImage.color = OBTETIA.Util.Tools.HexToColor(view.ItemViews[0].NoMoneyColor);
                    }

                }
            }
            else
            {
                view.LevelUpItems.SetActive(false);
                view.EquipButton.SetActive(true);
                view.PriceObj.SetActive(false);
                //装备按钮
            }
        }
        else
        {
            view.LevelUpItems.SetActive(false);
            view.EquipButton.SetActive(false);
            //购买按钮
            if(UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins()>=weaponData.Price)
            {
                view.PriceObj.SetActive(true);
                view.EnoughObj.SetActive(true);
                view.BuyButton.GetComponent<ImageButtonView>().TargetImage.color = Color.white;
                view.Paper.GetComponent<Image>().color = Color.white;
            }
            else
            {
                view.PriceObj.SetActive(true);
                view.EnoughObj.SetActive(false);
                view.BuyButton.GetComponent<ImageButtonView>().TargetImage.color = OBTETIA.Util.Tools.HexToColor(view.ItemViews[0].NoMoneyColor);
                view.Paper.GetComponent<Image>().color = OBTETIA.Util.Tools.HexToColor(view.ItemViews[0].NoMoneyColor);
            }
        }
    }

    void ReflashWeaponData()
    {
        // The carousel's weapon type is the source of truth for which weapon is shown.
        currWeaponID = (int)view.WeaponShow.GetWeaponType;
        weaponData = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(currWeaponID, out currWeaponIndex);
        currWeaponIndex++;
    }
    void ReflashUI()
    {
        view.PriceText.text = weaponData.Price.ToString();
        view.WeaponName.text = weaponData.Name;
        // Must follow the name and price writes because weaponData is already set; this fills the
        // three-state panel.
        CheckAndSetWeapon();

        view.NextPageButton.SetActive(true);
        view.PrevPageButton.SetActive(true);

        // The else-if hides only one arrow: with one weapon, CurrIndex 0 and total 1 hide Next and
        // leave Prev visible.
        if (view.WeaponShow.CurrIndex >= view.WeaponShow.TotalWeaponCount - 1)
        {
            view.NextPageButton.SetActive(false);
        }
        else if (view.WeaponShow.CurrIndex <= 0)
        {
            view.PrevPageButton.SetActive(false);
        }

        // The start button appears only for the equipped weapon when it is owned and not forced
        // hidden.
        if(UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.ChooseWeapon == currWeaponID)
        {
            if (UnityAllScenesSingleton<GameDataManager>.Instance.CheckWeaponListByID(currWeaponID))
            {
                if(!forceMapButton)
                    view.MapButton.SetActive(true);
            }
            else
            {
                view.MapButton.SetActive(false);
                forceMapButton = false;
            }
        }
        else
        {
            view.MapButton.SetActive(false);
            forceMapButton = false;
        }
        int bestWeaponIndex;
        //修改关卡
        UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(UnityAllScenesSingleton<GameDataManager>.Instance.GetBestWeaponID(),out bestWeaponIndex);
        currWeaponID = (int)view.WeaponShow.GetWeaponType;
        weaponData = UnityAllScenesSingleton<GameDataManager>.Instance.GetWeaponDatazByID(currWeaponID, out currWeaponIndex);
        currWeaponIndex++;
        // Shows the next level capped at the total: max 29 of 30 gives 30, and max 30 also gives
        // 30.
        int waitToPlayLevelCount = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount+1;
        if(waitToPlayLevelCount >= UnityAllScenesSingleton<GameDataManager>.Instance.GetTotalLevelCount())
        {
            waitToPlayLevelCount = UnityAllScenesSingleton<GameDataManager>.Instance.GetTotalLevelCount();
        }   
        view.LevelCountText.text = waitToPlayLevelCount.ToString();
    }

    /// <summary>
    /// Saves the shown weapon as the choice; the panels switch on the next Update.
    /// </summary>
    void OnEquipButtonClick()
    {
        Debug.Log("装备上了武器：" + view.WeaponShow.GetWeaponType);
        UnityAllScenesSingleton<GameDataManager>.Instance.SetPlayerChooseWeapon((int)view.WeaponShow.GetWeaponType);
    }

    /// <summary>
    /// Blocks input with the mask, then parents the tip button to the target weapon's grid at unit
    /// scale, taking the grid's x and z but keeping the button's old world y.
    /// </summary>
    void NewTipsButtonShow(WeaponType type) 
    {
        SetUntouchable();
        Vector3 yBackUp = view.NewTipsButton.transform.position;
        Transform parent = view.WeaponShow.GetWeaponShowGridByType(type).transform;
        view.NewTipsButton.transform.parent = parent;
        view.NewTipsButton.transform.localScale = new Vector3(1,1,1);
        view.NewTipsButton.transform.position = new Vector3(parent.position.x,yBackUp.y,parent.position.z);
        view.NewTipsButton.SetActive(true);

        // Passes this menu to the slow drop; SlowMoveEnd is what hides the mask again.
        view.WeaponShow.DropToSlow(type,this);
    }

    void SetUntouchable()
    {
        view.MainMask.SetActive(true);
    }

    public void SlowMoveEnd()
    {
        view.MainMask.SetActive(false);
    }

    public void ShowStart()
    {
        // The null guard lets this run before Init; HideStart has no such guard.
        if (view != null)
        {
            forceMapButton = false;
            view.MapButton.SetActive(true);
        }
    }

    public void HideStart()
    {
        forceMapButton = true;
        view.MapButton.SetActive(false);
    }

    /// <summary>
    /// Reports true while forceMapButton holds even though the button is hidden;
    /// GetStartButtonRealActive gives the real state.
    /// </summary>
    public bool GetStartButtonActive()
    {
        if (forceMapButton)
        {
            return true;
        }
        return view.MapButton.active;
    }
    public bool GetStartButtonRealActive()
    {
        return view.MapButton.active;
    }

    public bool GetforceMapButton()
    {
        return forceMapButton;
    }
    


    public void SetBuyButtonClick()
    {
        this.SetButtonClick(view.BuyButton);
    }

    public void SetBuyButtonUnclick()
    {
        this.SetButtonUnclick(view.BuyButton);
    }

    /// <summary>
    /// Forces or releases the pressed look on the first stat's upgrade button through MenuBase
    /// helpers.
    /// </summary>
    public void SetFirstVersionLevelUpButtonClick()
    {
        this.SetButtonClick(view.ItemViews[0].BuyButton);
    }

    public void SetFirstVersionLevelUpButtonUnclick()
    {
        this.SetButtonUnclick(view.ItemViews[0].BuyButton);

    }

    public bool CheckWeaponChooseLeft()
    {
        return view.WeaponShow.CheckChooseLeft();
    }

    /// <summary>
    /// Moves the carousel with DropMoveRight.
    /// </summary>
    public void ChangeLeftButtonClick()
    {
        view.WeaponShow.DropMoveRight();
    }

}
