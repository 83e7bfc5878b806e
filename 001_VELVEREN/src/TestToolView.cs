/*
 * Holds the test tool screen's references: a back button, a volume slider and its text, input
 * fields for money, level and user group, and a replay setting button with its text. InitView is
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestToolView : MenuViewBase
{
    public GameObject BackButton;

    public Slider AudioVolumSlider;
    public Text AudioVolumText;

    public GameObject Group2;
    public InputField AddMoneyInputField;

    public GameObject Group3;
    public InputField ChooseLevelInputField;

    public GameObject Group4;
    public InputField SetUserGroupInputField;

    public GameObject ReplaySetButton;
    public Text ReplaySetText;

    public override void InitView()
    {
    }
}
