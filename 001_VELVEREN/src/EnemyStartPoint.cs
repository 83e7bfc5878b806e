/// <summary>
/// where the enemies of a route are born (RoutePointID = route index); a station start waits for a MovingCranePlatform
/// </summary>
public class EnemyStartPoint : RoutePointBase
{
    public int StartLayer = 1;
    public bool IsStation;
    public MovingCranePlatform Platform;

    void OnEnable()
    {
        _type = RoutePointType.EnemyStartPoint;
    }

    /// <summary>
    /// Turns this point into a station start: the platform is kept, and the route index and layer
    /// replace its own.
    /// </summary>
    public void ChangeToStation(MovingCranePlatform platform, int routeID, int routeLayer)
    {
        IsStation = true;
        Platform = platform;
        RoutePointID = routeID;
        StartLayer = routeLayer;
    }
}
