/*
 * Menu view holding ConfirmButton and CancleButton; InitView performs no setup.
 */
using UnityEngine;

public class QuitConfirmView : MenuViewBase
{
    public GameObject ConfirmButton;
    public GameObject CancleButton;

    public override void InitView()
    {
    }
}
