/*
 * Holds the gold count text and a flash animator. InitView does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoView : MenuViewBase
{
    public Text GlodCountText;
    public Animator FlashAnim;

    public override void InitView()
    {
    }
}
