/*
 * Shows the loading bar, fills it over a few frames, then hides itself and switches to the game
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡加载: 加载器本身在场景 1 中, 运行时场景已就位: 进度条填满后进入游戏 (GameScene)
/// </summary>
public class LevelLoading : MenuBase
{
    private LevelLoadingView view;

    public override void Init()
    {
        // hasInit keeps the view from being set up twice when Init is called again.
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
        Slider slider = view.SliderItem.GetComponent<Slider>();
        // Each frame moves the slider 70% of the way to 1: from 0 it reads 0.7, 0.91, 0.973,
        // 0.9919, passing 0.99 on the fourth frame.
        slider.value = Mathf.Lerp(1, slider.value, 0.3f);
        if (slider.value >= 0.99f)
        {
            gameObject.SetActive(false);
            GameManager.Instance.ChangeScene(SceneIndex.GameScene);
        }
    }
}
