/*
 * Base classes for menus. MenuBase wires buttons through a UGUIPressEventTrigger, adding one when
 * the button lacks it, and plays the UI click sound at the menu's transform; MenuViewBase only
 * offers an overridable InitView.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 菜单基类: 按钮的按下事件经由 UGUIPressEventTrigger 传给菜单
/// </summary>
public class MenuBase : MonoBehaviour
{
    protected bool hasInit;

    public virtual void Init()
    {
    }

    protected void AddButton(GameObject button, UnityAction onClick)
    {
        UGUIPressEventTrigger trigger = button.GetComponent<UGUIPressEventTrigger>();
        if (trigger == null)
        {
            trigger = button.AddComponent<UGUIPressEventTrigger>();
        }
        // This fires on pointer up. Each call adds one more listener, so calling AddButton twice
        // on the same button runs onClick twice.
        trigger.onPointUp.AddListener(onClick);
    }

    protected void PlayClickAudio()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.UIClick, 1), transform, true, false);
    }

    /// <summary>
    /// This and the two helpers below expect the button to already carry a UGUIPressEventTrigger,
    /// for example one added by AddButton.
    /// </summary>
    protected void SetButtonClick(GameObject button)
    {
        button.GetComponent<UGUIPressEventTrigger>().SetButtonClick();
    }

    protected void SetButtonUnclick(GameObject button)
    {
        button.GetComponent<UGUIPressEventTrigger>().SetButtonUnclick();
    }

    protected void SetButtonClickable(GameObject button)
    {
        button.GetComponent<UGUIPressEventTrigger>().SetClickable(true);
    }
}

/// <summary>
/// 菜单视图基类
/// </summary>
public class MenuViewBase : MonoBehaviour
{
    public virtual void InitView()
    {
    }
}
