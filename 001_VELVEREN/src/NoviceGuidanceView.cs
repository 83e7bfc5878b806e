/*
 * Menu view holding GameObjects and anchor Transforms: a mask, touch image, BugImage and
 * BugButton, and arrays of level-up images, buttons and points. It also holds start-game parts,
 * Circles and change-right parts. InitView does no setup, so every reference must be supplied from
 * outside this class.
 */
using UnityEngine;

public class NoviceGuidanceView : MenuViewBase
{
    public GameObject MaskImage;

    public GameObject TouchImage;

    public GameObject BugImage;
    public GameObject BugButton;
    
    public GameObject[] LevelUpImage;
    public GameObject[] LevelUpButton;

    public GameObject StartGameImage;
    public GameObject StartGameButton;
    public GameObject StartGameText;

    public Transform[] LevelUpPoint;
    public Transform BuyPoint;

    public Transform StartPoint;

    public Transform TargetImageTransform;

    public Transform[] Circles;
    public Transform CirclesPoint;

    public GameObject ChangeRightImage;
    public GameObject ChangeRightButton;
    public Transform ChangeRightPoint;

    public override void InitView()
    {
    }
}
