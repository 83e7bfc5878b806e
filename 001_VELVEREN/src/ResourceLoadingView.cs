/*
 * Menu view holding a slider Image and Text; InitView performs no setup.
 */
using UnityEngine.UI;

public class ResourceLoadingView : MenuViewBase
{
    public Image SliderImage;
    public Text SliderText;

    public override void InitView()
    {
    }
}
