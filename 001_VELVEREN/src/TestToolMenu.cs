/*
 * Debug menu for setting coins, max level and user group from input fields, flipping the replay
 * flag, and changing audio volume. Start calls Init, which wires the buttons once; Update then
 * mirrors the replay state in a label and pushes slider changes to the audio manager every frame.
 * The numeric fields go through int.Parse, so empty or non-numeric text throws before any data
 * changes.
 */
using UnityEngine;

public class TestToolMenu : MenuBase
{
    private TestToolView view;

    private int totalPage; 

    private int lastItems;

    public override void Init()
    {
        if(!hasInit)
        {
            hasInit = true;
            view = GetComponent<TestToolView>();
            view.InitView();

            // The slider is seeded from the manager so the first Update does not overwrite the
            // current volume.
            view.AudioVolumSlider.value = MyAudioManager.Instance.GetCurrVolume();
            view.AudioVolumText.text = view.AudioVolumSlider.value.ToString();

            AddButton(view.BackButton, () =>
            {
                PlayClickAudio();
                OnBackButtonClick(view.BackButton);
            });

            //修改金钱
            AddButton(view.Group2, () =>
            {
                PlayClickAudio();
                OnGroupChooseButtonClick(view.Group2, 2);
            });

            //修改关卡
            AddButton(view.Group3, () =>
            {
                PlayClickAudio();
                OnChooseLevelButtonClick(view.Group3);
            });

            //修改用户分组
            AddButton(view.Group4, () =>
            {
                PlayClickAudio();
                OnChooseSetUserGroupButtonClick(view.Group4);
            });

            AddButton(view.ReplaySetButton, () =>
            {
                PlayClickAudio();
                OnSetReplayButtonClick(view.ReplaySetButton);
            });
        }
    }


    void Start()
    {
        Init();
    }

    void Update()
    {
        if(UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
        {
            view.ReplaySetText.text = "播放中";
        }
        else
        {
            view.ReplaySetText.text = "录制中";
        }
        

        // Volume is written only when the slider differs, so an idle slider does not call
        // SetVolume every frame.
        if (view.AudioVolumSlider.value != MyAudioManager.Instance.GetCurrVolume())
        {
            MyAudioManager.Instance.SetVolume(view.AudioVolumSlider.value);
        }
        view.AudioVolumText.text = view.AudioVolumSlider.value.ToString();
    }

    void OnSetReplayButtonClick(GameObject sender)
    {
        // Toggled here; Update shows the new label on the next frame.
        UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay = !UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay;
    }
 
   

    void OnBackButtonClick(GameObject sender)
    {
        Debug.Log("OnBackButtonClick");
        UIManager.Instance.ChangeUI(UIIndex.MainMenu, true);
    }

    /// <summary>
    /// Unlocks all levels by raising MaxLevelCount to the total, without saving.
    /// </summary>
    void OnOpenAllButtonOn(GameObject sender)
    {
        Debug.Log("OnOpenAllButtonOn");
        UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount = UnityAllScenesSingleton<GameDataManager>.Instance.GetTotalLevelCount();
    }

    void OnChooseTouchTypyButtonOn(InputType type)
    {
        Debug.Log("OnChooseTouchTypyButtonOn");
        UnityAllScenesSingleton<GlobalManager>.Instance.ChooseInputType = type;
    }

    /// <summary>
    /// The parsed value goes straight to SetCoins; the index argument is not read.
    /// </summary>
    void OnGroupChooseButtonClick(GameObject sender,int index)
    {
        int newMoney = int.Parse(view.AddMoneyInputField.text);

        UnityAllScenesSingleton<GameDataManager>.Instance.SetCoins(newMoney);
    }

    /// <summary>
    /// Sets the max level and turns off the beginner level, calls ReSetSelfData when the level is
    /// 0, then saves the user data.
    /// </summary>
    void OnChooseLevelButtonClick(GameObject sender)
    {
        int level = int.Parse(view.ChooseLevelInputField.text);
        UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount = level;
        UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.NeedStartBeginnerLevel = false;
        if (level == 0)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.ReSetSelfData();
        }
        UnityAllScenesSingleton<GameDataManager>.Instance.SaveUserDataList();
    }

    /// <summary>
    /// Unlike the level change, the group is not saved here.
    /// </summary>
    void OnChooseSetUserGroupButtonClick(GameObject sender)
    {
        int group = int.Parse(view.SetUserGroupInputField.text);
        UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.UserGroup = group;
        Debug.Log("set user group at:"+ UnityAllScenesSingleton<GameDataManager>.Instance.GetUserGroup());
    }

    void OnChooseSpreadButtonClick(GameObject sender)
    {
        UnityAllScenesSingleton<GlobalManager>.Instance.UpandDown = !UnityAllScenesSingleton<GlobalManager>.Instance.UpandDown;
    }
}
