/*
 * Shows one wave's progress bar. Init sizes the fill and background to 3 divided by the wave
 * count, and SetSlider sets the fill fraction. WaveComplete runs a coroutine that lifts the area
 * line to TargetPos in 30 steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameWaveSliderItem : MonoBehaviour
{
    public GameObject Slider;
    public GameObject BG;

    public GameObject AreaLine;
    public Transform TargetPos;

    private int totalWaveCount;
    private int comboCount = 1;

    public int ComboCount
    {
        get
        {
            return comboCount;
        }
    }

    public void Init(int totalWaveCount,int index, int comboCount = 1)
    {
        this.comboCount = comboCount;
        // For 6 waves both widths scale to 0.5, and for 3 waves they scale to 1.
        Slider.transform.localScale = new Vector3(3f / totalWaveCount, 1, 1);
        BG.transform.localScale = new Vector3(3f / totalWaveCount, 1, 1);
        this.totalWaveCount = totalWaveCount;
    }

    public void WaveComplete ()
    {
        StartCoroutine(FlagUp ());
    }

    IEnumerator FlagUp ()
    {
        float speed = (TargetPos.transform.position.y - AreaLine.transform.position.y)/30f;
        for (int i = 0; i < 30;++i)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            AreaLine.transform.position = AreaLine.transform.position + new Vector3(0,speed,0);
        }
        // Snaps to the exact target, since the 30 equal steps can leave small rounding drift.
        AreaLine.transform.position = TargetPos.transform.position;
    }

    public void SetSlider(float per)
    {
        Slider.GetComponent<Image>().fillAmount = per;
    }

    public void AddCombo()
    {

    }
}
