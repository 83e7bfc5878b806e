/*
 * Holds cross-scene settings read elsewhere (replay flags, test switches, input type) and measures
 * the frame rate.
 */
using UnityEngine;

/// <summary>
/// 全局设置与状态: 回放模式, 测试开关, 输入方式, 帧率
/// </summary>
public class GlobalManager : UnityAllScenesSingleton<GlobalManager>
{
    public bool IsReplay = false;
    public bool IsReplayFailOnly = false;
    public bool ShopTest = false;
    public bool UpandDown = false;
    public InputType ChooseInputType = InputType.Touch;

    /// <summary>
    /// 每 0.5 秒测一次的帧率, 开始时按目标帧率 60
    /// </summary>
    public float f_FPS = 60f;

    private int frameCount = 0;
    private float frameTime = 0;

    void Update()
    {
        frameCount++;
        frameTime += Time.unscaledDeltaTime;
        // Averages over at least half a second of unscaled time, so Time.timeScale has no effect:
        // 31 frames in 0.51 s gives about 60.8.
        if (frameTime >= 0.5f)
        {
            f_FPS = frameCount / frameTime;
            frameCount = 0;
            frameTime = 0;
        }
    }
}
