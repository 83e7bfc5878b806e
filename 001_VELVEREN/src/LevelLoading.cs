using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡加载: 进度条显示场景 1 的管理器就位的进度, 满后进入游戏 (GameScene)
/// </summary>
public class LevelLoading : MenuBase
{
    private LevelLoadingView view;
    private float currPrecent = 0;

    public override void Init()
    {
        if (hasInit == false)
        {
            hasInit = true;
            view = this.GetComponent<LevelLoadingView>();
            view.InitView();
        }
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        int count = 0;
        foreach (Object manager in new Object[] { GameSceneManager.Instance, EnemyManager.Instance, SurvivorMananger.Instance, GameUIManager.Instance })
        {
            if (manager != null)
            {
                count++;
            }
        }
        currPrecent = count / 4f;
        Slider slider = view.SliderItem.GetComponent<Slider>();
        slider.value = Mathf.Lerp(currPrecent, slider.value, 0.3f);
        if (slider.value >= 0.99f)
        {
            gameObject.SetActive(false);
            GameManager.Instance.ChangeScene(SceneIndex.GameScene);
        }
    }
}
