using UnityEngine;

/// <summary>
/// a node of a SingleDirectRouteGroup: wayPoint is the next node (null at the end)
/// </summary>
public class SingleDirectRoutePoint : MonoBehaviour
{
    public int number;
    public SingleDirectRoutePoint wayPoint;
}
