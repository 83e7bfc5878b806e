using UnityEngine;

/// <summary>
/// under the main camera: Up marks the top of the play area
/// </summary>
public class CameraObsView : MonoBehaviour
{
    public Transform Up;
}
