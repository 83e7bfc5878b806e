/*
 * Gives scene-wide access to the RouteGroup components under this object and finds shortest paths
 * between their waypoints. Awake registers the static instance, collects the groups in hierarchy
 * order and shifts each one along z; wayIndex in every method selects a group by that order. Both
 * FindWay overloads build a distance matrix from the ways and waysDist lists of each RoutePoint,
 * pass it to DijkstraRoteFind.dijkstra and turn the returned indices back into waypoint objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// routemanager stroe path 
/// </summary>
public class RouteManager : MonoBehaviour {
    /// <summary>
    /// Set by the most recent Awake; null until then.
    /// </summary>
    private static RouteManager _Instance;

    [SerializeField]
    private RouteGroup[] _routeGroup;

    public static RouteManager Instance {
        get {
            if (_Instance == null) {
                Debug.LogError("RouteManager havent init!!");
                return null;
            }
            return _Instance;
        }
    }

    #region Monobehaivor

    private void Awake() {
        _Instance = this;
        // Overwrites the serialized array with the active RouteGroup components found on or under
        // this object, in hierarchy order.
        _routeGroup = GetComponentsInChildren<RouteGroup>();

        for (int i = 0; i < _routeGroup.Length; i++) {
            // Each group gets its own z offset of 0.01 times its position plus one, toward +z if
            // its name contains a dash and toward -z otherwise; e.g. a third group whose name has
            // a dash moves by +0.03.
            if (_routeGroup[i].name.Contains("-")) {
                _routeGroup[i].transform.position = _routeGroup[i].transform.position + new Vector3(0, 0, 0.01f) * (i + 1);
            } else {
                _routeGroup[i].transform.position = _routeGroup[i].transform.position + new Vector3(0, 0, -0.01f) * (i + 1);
            }
        }
    }

    private void Start() {
    }

    #endregion Monobehaivor

    /// <summary>
    /// get last way point if index is -1
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Transform GetPointByIndex(int wayIndex, int index = -1) {
        // Index -1 returns the last waypoint of the group; any other out-of-range index is logged,
        // not clamped, before the lookup.
        if (index == -1) {
            return _routeGroup[wayIndex].waypoints[_routeGroup[wayIndex].waypoints.Count - 1];
        }

        if (index < 0 || index > _routeGroup[wayIndex].waypoints.Count - 1) {
            Debug.LogError("out of waypoint line");
        }
        return _routeGroup[wayIndex].waypoints[index];
    }

    /// <summary>
    /// get find way by dijsktra arithmetic
    /// </summary>
    public List<GameObject> FindWay(int wayIndex, GameObject start, GameObject end) {
        int startID = -1;
        int endID = -1;

        RouteGroup routeGroup = _routeGroup[wayIndex];

        // The number on each RoutePoint is used as its row and column in the matrix, so it must
        // match its position in waypoints.
        startID = start.GetComponent<RoutePoint>().number;
        endID = end.GetComponent<RoutePoint>().number;

        if (startID < 0 || startID > routeGroup.waypoints.Count - 1) {
            OBTETIA.Util.OBTETIA_Debug.LogError("start ID out of line");
        }
        if (endID < 0 || endID > routeGroup.waypoints.Count - 1) {
            OBTETIA.Util.OBTETIA_Debug.LogError("end ID out of line");
        }

        //setup dijakstra find way start,end dis

        int[,] dis = new int[routeGroup.waypoints.Count, routeGroup.waypoints.Count];
        //dis 2darray all dis
        for (int i = 0; i < routeGroup.waypoints.Count; i++) {
            //dis 1darray
            for (int j = 0; j < routeGroup.waypoints.Count; j++) {
                // INFINITY marks the absence of an edge; unlike the overload taking ids, the
                // diagonal stays at INFINITY here unless a point lists itself.
                dis[i, j] = DataManager.INFINITY;
            }

            RoutePoint routePoint = routeGroup.waypoints[i].GetComponent<RoutePoint>();

            // Edges are directed: row i gets only the distances that point i lists, with
            // waysDist[j] belonging to ways[j], so travelling back needs the other point to list i
            // as well.
            for (int j = 0; j < routePoint.ways.Count; j++) {
                //get connected route dis
                dis[i, routePoint.ways[j].number] = routePoint.waysDist[j];
            }
        }

        //at the end use ways to get point for position
        int[] ways = DijkstraRoteFind.dijkstra(dis, routeGroup.waypoints.Count, startID, endID);
        // A result of a single index is treated as no path found; it is only logged, and the list
        // is still built from it.
        if (ways.Length == 1) {
            OBTETIA.Util.OBTETIA_Debug.LogError("cant find way");
        }

        List<GameObject> gameObjectList = new List<GameObject>();

        for (int i = 0; i < ways.Length; i++) {
            gameObjectList.Add(routeGroup.waypoints[ways[i]].gameObject);
        }

        return gameObjectList;
    }

    /// <summary>
    /// get waypoint by index
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RoutePoint GetWayPointByIndex(int wayIndex, int index) {
        // An out-of-range index is logged but still used for the lookup.
        if (index < 0 || index > _routeGroup[wayIndex].waypoints.Count - 1) {
            OBTETIA.Util.OBTETIA_Debug.LogError("input erroe index");
        }

        return _routeGroup[wayIndex].waypoints[index].GetComponent<RoutePoint>();
    }

    /// <summary>
    /// get find way by dijsktra arithmetic
    /// </summary>
    /// <param name="startID">start way point ID</param>
    public List<GameObject> FindWay(int wayIndex, int startID, int endID) {
        RouteGroup routeGroup = _routeGroup[wayIndex];

        if (startID < 0 || startID > routeGroup.waypoints.Count - 1) {
            OBTETIA.Util.OBTETIA_Debug.LogError("start ID out of line");
        }
        if (endID < 0 || endID > routeGroup.waypoints.Count - 1) {
            OBTETIA.Util.OBTETIA_Debug.LogError("end ID out of line");
        }

        //setup dijakstra find way start,end dis

        int[,] dis = new int[routeGroup.waypoints.Count, routeGroup.waypoints.Count];
        //dis 2darray all dis
        for (int i = 0; i < routeGroup.waypoints.Count; i++) {
            //dis 1darray
            for (int j = 0; j < routeGroup.waypoints.Count; j++) {
                dis[i, j] = DataManager.INFINITY;
                // Each point's distance to itself is 0 before its edges are added.
                if (i == j) {
                    dis[i, j] = 0;
                }
            }

            RoutePoint routePoint = routeGroup.waypoints[i].GetComponent<RoutePoint>();

            for (int j = 0; j < routePoint.ways.Count; j++) {
                //get connected route dis
                dis[i, routePoint.ways[j].number] = routePoint.waysDist[j];
            }

            // Checked after the edges are added, since a point that lists itself with a non-zero
            // distance overwrites its 0.
            for (int j = 0; j < routeGroup.waypoints.Count; j++) {
                if (i == j && dis[i, j] != 0) {
                    Debug.Log("route point " + i + "to itself isnt 0");
                }
            }
        }

        //at the end use ways to get point for position
        int[] ways = DijkstraRoteFind.dijkstra(dis, routeGroup.waypoints.Count, startID, endID);
        if (ways.Length == 1) {
            Debug.LogError("cant find way");
        }

        List<GameObject> gameObjectList = new List<GameObject>();

        for (int i = 0; i < ways.Length; i++) {
            gameObjectList.Add(routeGroup.waypoints[ways[i]].gameObject);
        }

        // Logs the path as comma-separated indexes, e.g. 0,3,5 for a route from point 0 through
        // point 3 to point 5.
        string text = string.Empty;

        text = text + ways[0];

        for (int i = 1; i < ways.Length; i++) {
            text = text + "," + ways[i];
        }

        Debug.Log(text);
        return gameObjectList;
    }
}
