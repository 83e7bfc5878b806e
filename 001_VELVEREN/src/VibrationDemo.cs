// Stand-in for the phone's vibrator (a device is not rebuilt): each call logs the vibration it would make.
using UnityEngine;

/// <summary>
/// 手机震动: 受击, 爆炸, 开枪
/// </summary>
public class VibrationDemo : UnityAllScenesSingleton<VibrationDemo>
{
    public void ShakeOneTime(float strength = 1f)
    {
        Vibrate("ShakeOneTime", strength);
    }

    public void BomberShake(float strength)
    {
        Vibrate("BomberShake", strength);
    }

    public void ShakeOneOneTime(float strength)
    {
        Vibrate("ShakeOneOneTime", strength);
    }

    private void Vibrate(string kind, float strength)
    {
        Debug.Log("VibrationDemo." + kind + ": vibrate " + Mathf.RoundToInt(strength * 100) + " ms");
    }
}
