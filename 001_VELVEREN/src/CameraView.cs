using UnityEngine;

/// <summary>
/// the world corners of the main camera's view: top-left, top-right, bottom-left, bottom-right
/// </summary>
public static class CameraView
{
    public static Vector3[] GetCorners()
    {
        Camera camera = Camera.main;
        float height = camera.orthographicSize;
        float width = height * Screen.width / Screen.height;
        Vector3 center = camera.transform.position;
        return new Vector3[]
        {
            center + new Vector3(-width, height, 0),
            center + new Vector3(width, height, 0),
            center + new Vector3(-width, -height, 0),
            center + new Vector3(width, -height, 0)
        };
    }
}
