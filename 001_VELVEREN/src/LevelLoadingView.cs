/// <summary>
/// Menu view holding a SliderItem reference; InitView performs no setup.
/// </summary>
public class LevelLoadingView : MenuViewBase
{
    public LoadingBLoodPar SliderItem;

    public override void InitView()
    {
    }
}
