/*
 * Collects the route's points and, at Awake, numbers each point by its place in the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// a one-way route: its SingleDirectRoutePoint children, numbered in order
/// </summary>
public class SingleDirectRouteGroup : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();

    void Awake()
    {
        // A list filled in the inspector is kept as it is; only an empty list is filled from the
        // child points, in hierarchy order.
        if (waypoints.Count == 0)
        {
            foreach (SingleDirectRoutePoint point in GetComponentsInChildren<SingleDirectRoutePoint>())
            {
                waypoints.Add(point.transform);
            }
        }
        // With three points, their numbers become 0, 1 and 2.
        for (int i = 0; i < waypoints.Count; i++)
        {
            waypoints[i].GetComponent<SingleDirectRoutePoint>().number = i;
        }
    }
}
