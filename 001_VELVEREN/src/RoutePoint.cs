using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// a node of a RouteGroup: number is its index in the group, ways its neighbours with the weights waysDist
/// </summary>
public class RoutePoint : MonoBehaviour
{
    public int number;
    public List<RoutePoint> ways = new List<RoutePoint>();
    public List<int> waysDist = new List<int>();

    public float GetDistByPoint(RoutePoint point)
    {
        return waysDist[ways.IndexOf(point)];
    }
}
