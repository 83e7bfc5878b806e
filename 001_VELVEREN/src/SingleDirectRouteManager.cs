/*
 * Finds paths along one-way waypoint chains that are configured as route groups in the inspector.
 * FindWay turns the chosen group into an adjacency matrix in which each waypoint links only to its
 * single next point. It runs Dijkstra from start to end and maps the returned indices back to
 * waypoint GameObjects. The index getters return raw waypoints from a group, and the value -1
 * means the last one.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTETIA.Util;

public class SingleDirectRouteManager : MonoBehaviour
{
    private static SingleDirectRouteManager _Instance;
    public static SingleDirectRouteManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                Debug.LogError("SingleDirectRouteManage havent init!!");
                return null;
            }
            return _Instance;
        }
    }

    [SerializeField]
    private SingleDirectRouteGroup[] _routeGroup;
    void Awake()
    {
    }

    void Start()
    {

    }

    public List<GameObject> FindWay(int wayIndex, GameObject start, GameObject end)
    {
        int i_start = -1;
        int i_end = -1;

        SingleDirectRouteGroup route = _routeGroup[wayIndex];
        i_start = start.GetComponent<SingleDirectRoutePoint>().number;
        i_end = end.GetComponent<SingleDirectRoutePoint>().number;

        // Out-of-range start or end indices are logged but not rejected, so the matrix build and
        // the Dijkstra call still go ahead with them.
        if (i_start < 0 || i_start > route.waypoints.Count - 1)
        {
            OBTETIA_Debug.LogError("start ID out of line");
        }
        if (i_end < 0 || i_end > route.waypoints.Count - 1)
        {
            OBTETIA_Debug.LogError("end ID out of line");
        }

        // A waypoint's number serves both as its row and as the column its predecessor links to,
        // so numbers must match positions in route.waypoints.
        int[,] matrix = new int[route.waypoints.Count, route.waypoints.Count];

        // init graph 't base don Single Direct Route
        for (int i = 0; i < route.waypoints.Count; i++)
        {
            for (int j = 0; j < route.waypoints.Count; j++)
            {
                // DataManager.INFINITY marks pairs with no direct link.
                matrix[i, j] = DataManager.INFINITY;
            }

            // if has direct neightbor , add it
            SingleDirectRoutePoint currRoutePoint = route.waypoints[i].GetComponent<SingleDirectRoutePoint>();
            if (currRoutePoint.wayPoint != null)
            {
                // Each point has at most one outgoing edge, of weight 1, so path cost equals the
                // number of hops.
                matrix[i, currRoutePoint.wayPoint.number] = 1;
            }

        }

        // check if find path
        int[] path = DijkstraRoteFind.dijkstra(matrix, route.waypoints.Count, i_start, i_end);
        // A one-element result is treated as no path found. It is logged, and the single index is
        // still converted and returned.
        if (path.Length == 1)
        {
            OBTETIA_Debug.LogError("cant find way");

        }

        List<GameObject> waypoints = new List<GameObject>();
        for (int i = 0; i < path.Length; i++)
        { 
            waypoints.Add(route.waypoints[path[i]].gameObject);
        }

        return waypoints;

    }

    public Transform GetPointByIndex(int wayIndex, int index = -1)
    {
        // -1 (the default) returns the route's last waypoint, without the bounds check below.
        if (index == -1)
        {
            return _routeGroup[wayIndex].waypoints[_routeGroup[wayIndex].waypoints.Count - 1];
        }

        if (index < 0 || index > _routeGroup[wayIndex].waypoints.Count - 1)
        {
            Debug.LogError("out of waypoint line");
        }

        return _routeGroup[wayIndex].waypoints[index];
    }

    public SingleDirectRoutePoint GetWayPointByIndex(int wayIndex, int index)
    {
        if (index < 0 || index > _routeGroup[wayIndex].waypoints.Count - 1)
        {
            OBTETIA_Debug.LogError("input error index");
        }

        return _routeGroup[wayIndex].waypoints[index].GetComponent<SingleDirectRoutePoint>();

    }

}
