/*
 * Stores a ClickImage sprite, a TargetImage and shake settings; it defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageButtonView : MonoBehaviour
{
    public Sprite ClickImage;
    public Image TargetImage;

    public bool NeedShake = false;

    public float ShakeInvoke = 7;

    public float ShakeFloat = 2f;
}
