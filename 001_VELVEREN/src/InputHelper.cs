/*
 * Lets game code read touches the same way live and in replay: each property checks
 * GlobalManager's IsReplay and then returns ReplayManager's recorded values in place of the
 * device's.
 */
using UnityEngine;

/// <summary>
/// 输入: 触摸数与按屏幕归一化 (0..1) 的触摸位置; 回放时取回放记录
/// </summary>
public static class InputHelper
{
    public static int touchCount
    {
        get
        {
            if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
            {
                return ReplayManager.Instance.TouchCount;
            }
            if (Input.touchCount > 0)
            {
                return Input.touchCount;
            }
            // With no touches, a held left mouse button counts as one touch.
            return Input.GetMouseButton(0) ? 1 : 0;
        }
    }

    public static Vector2 MousePos01
    {
        get
        {
            if (UnityAllScenesSingleton<GlobalManager>.Instance.IsReplay)
            {
                return ReplayManager.Instance.MousePosition;
            }
            Vector3 pos = Input.mousePosition;
            // A mouse at (960, 270) on a 1920x1080 screen gives (0.5, 0.25).
            return new Vector2(pos.x / Screen.width, pos.y / Screen.height);
        }
    }
}
