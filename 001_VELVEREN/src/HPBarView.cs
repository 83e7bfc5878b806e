/*
 * Holds HealthyBar, BeHitBar and their slider Images; it has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPBarView : MonoBehaviour
{
    public GameObject HealthyBar;
    public GameObject BeHitBar;

    public Image HealthyBarSlider;
    public Image BeHitBarSlider;
}
