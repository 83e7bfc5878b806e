/*
 * Holds one upgrade row's widgets: buy button, price, slider segments, normal and max views,
 * corner mark and background image with its colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponLevelUpItemView : MonoBehaviour
{
    /// <summary>
    /// 名字为升级项序号 0-3
    /// </summary>
    public GameObject BuyButton;
    public Text PriceText;
    public GameObject[] SliderObjs;

    public GameObject NormalViews;
    public GameObject MaxView;
    public GameObject CornerMark;

    public Image BGImage;
    public Color StartColor = Color.white;
    /// <summary>
    /// This colour is kept as a hex string, not a Color.
    /// </summary>
    public string NoMoneyColor = "808080FF";
}
