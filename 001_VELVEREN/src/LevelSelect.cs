/*
 * Pages through the level-select grid. Init wires the back, page and item buttons once, works out
 * the page count and the last page's final slot, then redraws through ReflashItems on every call.
 * The current page lives in the GameDataManager singleton rather than here. The page buttons keep
 * it within 1..totalPage, and picking an item starts loading only if that level is unlocked.
 */
using UnityEngine;
using OBTETIA.Util;

public class LevelSelect : MenuBase
{
    private LevelSelectView view;

    private int totalPage;

    private int lastItems;

    public override void Init()
    {
        if(!hasInit)
        {
            hasInit = true;
            view = GetComponent<LevelSelectView>();
            view.InitView();
            int totalLevel = UnityAllScenesSingleton<GameDataManager>.Instance.GetTotalLevelCount();
            // Ceiling division: 25 levels at 10 per page gives (24 / 10) + 1 = 3 pages.
            totalPage = ((totalLevel - 1) / view.PerPageItemCount) + 1;
            // Zero-based index of the last slot used on the final page: 25 levels at 10 per page
            // gives 24 % 10 = 4, so slots 0 to 4 show levels 21 to 25.
            lastItems = (totalLevel - 1) % view.PerPageItemCount;
            AddButton(view.BackButton, () =>
            {
                PlayClickAudio();
                OnBackButtonClick(view.BackButton);
            });
            AddButton(view.PrevPageButton, () =>
            {
                PlayClickAudio();
                OnPrevPageButtonClick(view.PrevPageButton);
            });
            AddButton(view.NextPageButton, () =>
            {
                PlayClickAudio();
                OnNextPageButtonClick(view.NextPageButton);
            });
            // Each lambda captures its own item, because C# gives a foreach variable a fresh
            // binding per iteration, so every button reports its own object.
            foreach (GameObject item in view.Items)
            {
                AddButton(item, () =>
                {
                    PlayClickAudio();
                    OnLevelSelect(item);
                });
            }
        }
        // Sits outside the hasInit guard, so re-entering the menu redraws for the current page and
        // progress.
        ReflashItems();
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

    private void ReflashItems()
    {
        view.PrevPageButton.SetActive(true);
        view.NextPageButton.SetActive(true);
        // Earlier pages show every slot, and the last page shows slots up to lastItems. A currPage
        // above totalPage matches neither branch and leaves the items unchanged.
        if(UnityAllScenesSingleton<GameDataManager>.Instance.currPage < totalPage)
        {
            for (int i = 0; i < view.Items.Count; ++i)
            {
                bool hasShow = false;
                bool hasUnlock = true;
                // Compares the slot with MaxLevelCount minus the levels on earlier pages. With
                // MaxLevelCount 12, 10 per page and page 2 the limit is 2. Slot 1 (level 12) is
                // shown and unlocked. Slot 2 (level 13) is unlocked but not shown. Slot 3 is
                // neither.
                hasShow = i < UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount - view.Items.Count * (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1);
                hasUnlock = i <= UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount - view.Items.Count * (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1);
                view.Items[i].GetComponent<LevelItem>().Init(hasShow, hasUnlock, i + 1 + (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1) * view.PerPageItemCount);
                view.Items[i].SetActive(true);
            }
        }
        else if (UnityAllScenesSingleton<GameDataManager>.Instance.currPage == totalPage)
        {
            // Loops over PerPageItemCount, so view.Items must hold at least that many entries.
            for (int i = 0; i < view.PerPageItemCount; ++i)
            {
                bool hasShow = false;
                bool hasUnlock = true;
                hasShow = i < UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount - view.Items.Count * (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1);
                hasUnlock = i <= UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount - view.Items.Count * (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1);
                view.Items[i].GetComponent<LevelItem>().Init(hasShow, hasUnlock, i + 1 + (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1) * view.PerPageItemCount);
                if(i <= lastItems)
                {
                    view.Items[i].SetActive(true);
                }
                else
                {
                    view.Items[i].SetActive(false);
                }
            }
        }

        if(UnityAllScenesSingleton<GameDataManager>.Instance.currPage == 1)
        {
            view.PrevPageButton.SetActive(false);
        }
        // With a single page, both page buttons end up hidden.
        if (UnityAllScenesSingleton<GameDataManager>.Instance.currPage == totalPage)
        {
            view.NextPageButton.SetActive(false);
        }
    }

    private void OnBackButtonClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnBackButtonClick");
        UIManager.Instance.ChangeUI(UIIndex.ShopMenu);
    }

    private void OnPrevPageButtonClick(GameObject sender)
    {
        OBTETIA_Debug.Log("OnPrevPageButtonClick");
        if(UnityAllScenesSingleton<GameDataManager>.Instance.currPage > 1)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.currPage--;
        }
        OBTETIA_Debug.Log("Curr page is :" + UnityAllScenesSingleton<GameDataManager>.Instance.currPage);
        ReflashItems();
    }

    private void OnNextPageButtonClick(GameObject sender)
    {
        Debug.Log("OnNextPageButtonClick");
        if(UnityAllScenesSingleton<GameDataManager>.Instance.currPage < totalPage)
        {
            UnityAllScenesSingleton<GameDataManager>.Instance.currPage++;
        }
        Debug.Log("Curr page is :" + UnityAllScenesSingleton<GameDataManager>.Instance.currPage);
        ReflashItems();
    }

    private void OnLevelSelect(GameObject sender)
    {
        // The item's GameObject name must parse as an integer, or int.Parse throws. Name "0" on
        // page 2 at 10 per page gives 1 + 10 = level 11.
        int levelIndex = int.Parse(sender.name) + 1;
        UnityAllScenesSingleton<GameDataManager>.Instance.InitLevelData();
        int chooseLevelIndex = (levelIndex) + (UnityAllScenesSingleton<GameDataManager>.Instance.currPage - 1) * view.PerPageItemCount;
        OBTETIA_Debug.Log("OnLevelSelect " + chooseLevelIndex);
        //已开通关卡
        int maxUnlockLevel = UnityAllScenesSingleton<GameDataManager>.Instance.SelfData.MaxLevelCount + 1;
        // Levels up to one past MaxLevelCount are playable, matching the <= test in ReflashItems.
        // A locked choice only plays AudioName.UNUIClick.
        if (chooseLevelIndex <= maxUnlockLevel)
        {
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), transform.parent, true);
            UnityAllScenesSingleton<GameDataManager>.Instance.SetCurrChooseLevel(chooseLevelIndex);
            UnityAllScenesSingleton<GameManager>.Instance.ChangeScene(SceneIndex.LoadingScene);
        }
        else
        {
            MyAudioManager.Instance.Play(AudioName.UNUIClick, transform.parent, true);
        }
    }

}
