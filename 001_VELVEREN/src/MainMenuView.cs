/*
 * Menu view holding the Mid panel and its two buttons; InitView does nothing.
 */
using UnityEngine;

public class MainMenuView : MenuViewBase
{
    /// <summary>
    /// 中部
    /// </summary>
    public GameObject Mid;

    public GameObject Mid_StartMissionsButton;
	public GameObject Mid_TestButton;

	public override void InitView()
	{
       
    }
}
