/// <summary>
/// Shows the coin count, refreshed every frame from GameDataManager, and plays a "Flash" trigger on
/// request; Init never sets hasInit, so each call refetches the view.
/// </summary>
public class UserInfoMenu : MenuBase
{
    private UserInfoView view;

    public override void Init()
    {
        if (!hasInit)
        {
            view = GetComponent<UserInfoView>();
            view.InitView();
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        UpdateGlod();
    }


    void UpdateGlod()
    {
        view.GlodCountText.text = UnityAllScenesSingleton<GameDataManager>.Instance.GetCoins().ToString();
    }

    public void SetGlodTextFlash()
    {
        view.FlashAnim.SetTrigger("Flash");
    }
}
