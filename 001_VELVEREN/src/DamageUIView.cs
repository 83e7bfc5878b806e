/*
 * Holds a damage Text and two Font references; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageUIView : MonoBehaviour
{
    public Text DamageText;
    public Font NormalFont;
    public Font HeadShotFont;


    private void Update()
    {
    }
}
