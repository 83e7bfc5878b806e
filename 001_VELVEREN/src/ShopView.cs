/*
 * Holds the shop screen's references: a weapon showcase, back, map, page, buy, equip and tips
 * buttons, level-up item views, price and money objects, and name and level texts. InitView is
 * empty, so nothing is set up here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopView : MenuViewBase
{
    public WeaponShowCircle WeaponShow;

    public GameObject BackButton;
    public GameObject MapButton;
    public GameObject PrevPageButton;
    public GameObject NextPageButton;
    public GameObject BuyButton;
    public GameObject EquipButton;
    public GameObject MainMask;
    public GameObject NewTipsButton;

    public GameObject LevelUpItems;
    public WeaponLevelUpItemView[] ItemViews;

    public GameObject PriceObj;
    public GameObject EnoughObj;
    public GameObject Paper;

    public Text PriceText;
    public Text WeaponName;
    public Text LevelCountText;

    public override void InitView()
    {
    }
}
