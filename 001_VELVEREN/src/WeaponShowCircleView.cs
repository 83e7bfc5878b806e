/*
 * Holds the weapon carousel's references. InitView with a spacing places each weapon show along
 * the local x axis.
 */
using UnityEngine;

public class WeaponShowCircleView : MenuViewBase
{
    public WeaponShow[] WeaponShows;
    public Transform CenterPoint;
    public Transform LeftPoint;
    public GameObject WeapponShowsGrip;
    public GameObject ChooseButton;

    /// <summary>
    /// 按间距排列武器
    /// </summary>
    public void InitView(float itemsInvoke)
    {
        for (int i = 0; i < WeaponShows.Length; i++)
        {
            // With a spacing of 200, the shows sit at x = 0, 200, 400 and so on, in array order.
            WeaponShows[i].transform.localPosition = new Vector3(i * itemsInvoke, 0, 0);
        }
    }
}
