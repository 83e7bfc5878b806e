/*
 * Holds a level's FollowPart, SpawnArea and SingleWayRoute, and finds its RoutePointManager
 * lazily.
 */
using UnityEngine;

public class LevelView : MonoBehaviour {

    public MoveWith[] FollowPart;

    public SpwanPoint SpawnArea;

    public ZombieTarget SingleWayRoute;

    private RoutePointManager routePointManager;

    /// <summary>
    /// Looked up on this object or its children until one is found, then cached. While none exists,
    /// each access logs an error and returns null.
    /// </summary>
    public RoutePointManager RoutePointManager {
        get {
            if (routePointManager == null) {
                routePointManager = GetComponentInChildren<RoutePointManager>();
            }
            if (routePointManager == null) {
                Debug.LogError("need set RoutePointManager in " + gameObject.name + " children");
            }
            return routePointManager;
        }
    }

}
