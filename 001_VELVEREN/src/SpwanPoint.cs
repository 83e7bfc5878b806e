using UnityEngine;

/// <summary>
/// a rectangular area (Width x Height) centred on the object: the camera's area of the level
/// </summary>
public class SpwanPoint : MonoBehaviour
{
    public float Width = 1;
    public float Height = 1;

    public float GetLeftLimit()
    {
        return transform.position.x - Width / 2;
    }

    public float GetRightLimit()
    {
        return transform.position.x + Width / 2;
    }

    public float GetUpLimit()
    {
        return transform.position.y + Height / 2;
    }

    public float GetDownLimit()
    {
        return transform.position.y - Height / 2;
    }
}
