/*
 * Wires the main menu once. The start button opens the shop menu, and the test button is wired
 * only when GlobalManager's ShopTest flag is set. Its click handler checks the flag again.
 */
using UnityEngine;
public class MainMenu : MenuBase
{
    private MainMenuView view;

    public override void Init()
    {
        if(!hasInit)
        {
            hasInit = true;
            view = GetComponent<MainMenuView>();
            view.InitView();
            AddButton(view.Mid_StartMissionsButton, () =>
            {
                PlayClickAudio();
                OnStartMissionsButtonClick(view.Mid_StartMissionsButton);
            });
            if (!UnityAllScenesSingleton<GlobalManager>.Instance.ShopTest)
            {
                // hasInit is already true at this point, so a later Init call will not wire the
                // test button even if ShopTest becomes true.
                return;
            }
            AddButton(view.Mid_TestButton, () =>
            {
                PlayClickAudio();
                OnTestButtonClick(view.Mid_TestButton);
            });
        }
        
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }


    // Update is called once per frame
    void Update()
    {
    }

    private void OnStartMissionsButtonClick(GameObject sender)
    {
        Debug.Log("OnStartMissionsButtonClick");
        UIManager.Instance.ChangeUI(UIIndex.ShopMenu);
    }

    private void OnTestButtonClick(GameObject sender)
    {
        if (!UnityAllScenesSingleton<GlobalManager>.Instance.ShopTest)
        {
            return;
        }
        Debug.Log("OnTestButtonClick");
        UIManager.Instance.ChangeUI(UIIndex.TestMenu);
    }

}
