using UnityEngine;

/// <summary>
/// the police wagon (special spawn -1): its MovingCranePlatform becomes the station of one route and carries that route's enemies in
/// </summary>
public class PoliceWagonArriving : MonoBehaviour
{
    public void Init(int routeID, int startLayer)
    {
        MovingCranePlatform wagon = GetComponentInChildren<MovingCranePlatform>();
        wagon.RouteID = routeID;
        wagon.RouteLayer = startLayer;
        wagon.NeedChangeToStation = true;
    }
}
