/*
 * Loading-screen progress bar: callers set a target fraction and label text, and Update eases the
 * fill image toward that target each frame instead of jumping to it.
 */
using UnityEngine;

public class ResourceLoading : MenuBase
{
    private ResourceLoadingView view;
    private int totalPage;
    private int lastItems;
    private float currPrecent = 0;

    public override void Init()
    {
        if (hasInit == false)
        {
            view = this.GetComponent<ResourceLoadingView>();
            view.InitView();
        }
    }

    public void SetSliderImage(float curr, float total)
    {
        // Stores a 0–1 target ratio and expects a nonzero total.
        currPrecent = curr / total;
    }

    public void SetSliderText(string text)
    {
        view.SliderText.text = text;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Equals 0.7 × target + 0.3 × current, so each frame covers 70% of the remaining gap. For
        // example, target 0.5 from 0 gives 0.35, then 0.455.
        view.SliderImage.fillAmount = Mathf.Lerp(currPrecent, view.SliderImage.fillAmount, 0.3f);
    }
}
