using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// one route graph (child of RouteManager); its way points are its RoutePoint children, numbered in order
/// </summary>
public class RouteGroup : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();

    void Awake()
    {
        if (waypoints.Count == 0)
        {
            foreach (RoutePoint point in GetComponentsInChildren<RoutePoint>())
            {
                waypoints.Add(point.transform);
            }
        }
        for (int i = 0; i < waypoints.Count; i++)
        {
            waypoints[i].GetComponent<RoutePoint>().number = i;
        }
    }
}
