/*
 * Plain holder of public touch-tracking values; it has no behaviour of its own.
 */
using UnityEngine;

public class UITouchAndMove : MonoBehaviour
{

    public Vector2 StartPoint;
    public Vector2 PrevPoint;
    public Vector2 LastTempPoint;

    public float TouchTime;

    public bool FirstSet = true;

    public float TouchCheckTime = 0.2f;

}
