/*
 * Keeps one scene-wide registry of enemy route points and answers lookups against it by type, ID
 * or distance. The first read of Instance finds the scene object named EnemyRoutePoints and runs
 * Init, which claims the singleton and then calls Init on every RoutePointBase below it. AddPoint
 * and RemovePoint maintain the shared list, and every lookup scans that list in insertion order
 * and returns the first match rather than the nearest one.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTETIA.Util;

public class RoutePointManager : MonoBehaviour {

    private static RoutePointManager _Instance;
    /// <summary>
    /// Lazy accessor: when no instance exists yet, the scene object named EnemyRoutePoints must
    /// exist and carry this component, otherwise Find or GetComponent yields null and the Init call
    /// throws.
    /// </summary>
    public static RoutePointManager Instance {
        get {
            if (_Instance == null) {
                GameObject.Find("EnemyRoutePoints").GetComponent<RoutePointManager>().Init();
            }
            return _Instance;
        }
    }

    private List<RoutePointBase> _routePoints;
    private int totalCount = 0;

    public void Init()
    {
        // Setting _Instance before the child loop means a second Init, or a second manager, leaves
        // the registry and child points as they are.
        if (_Instance == null)
        {
            _Instance = this;

            RoutePointBase[] points = GetComponentsInChildren<RoutePointBase>();

            foreach (RoutePointBase point in points)
            {
                point.Init();
            }
        }
    }

    void Start () {
    }

    /// <summary>
    /// Returns -1 for a point already registered, otherwise the list size after adding. For
    /// example, the third new point returns 3 and receives ID 2.
    /// </summary>
    public int AddPoint(RoutePointBase routePoint) {

        if (_routePoints == null)
        {
            _routePoints = new List<RoutePointBase>();
        }

        if (_routePoints.Contains(routePoint))
        {
            OBTETIA_Debug.Log("routePoint " + routePoint.name + " has been added");
            return -1;
        }

        _routePoints.Add(routePoint);
        // IDs come from totalCount, which RemovePoint never lowers, so an ID is not handed out
        // twice even after points are removed.
        routePoint.ID = totalCount;
        totalCount = totalCount + 1;
        
        return _routePoints.Count;
    }

    public void RemovePoint(RoutePointBase routePoint) {

        if (_routePoints == null)
        {
            _routePoints = new List<RoutePointBase>();
        }

        if (_routePoints.Contains(routePoint))
        {
            _routePoints.Remove(routePoint);
        }
    }

    /// <summary>
    /// Matches on RoutePointID, not on the ID that AddPoint assigns, and logs an error and returns
    /// null when nothing matches.
    /// </summary>
    public Transform GetPoint (RoutePointType type, int index)
    {
        foreach (RoutePointBase routePoint in _routePoints)
        {
            if (routePoint.Type == type)
            {
                if (routePoint.RoutePointID == index)
                {
                    return routePoint.transform;
                }
            }
        }

        Debug.LogError("GetPoint failed! at type :" + type + " , index :" + index);
        return null;

    }

    /// <summary>
    /// 获取所有同类型节点的List
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<RoutePointBase> GetAllPoint(RoutePointType type)
    {
        List<RoutePointBase> points = new List<RoutePointBase>();

        foreach (RoutePointBase routePoint in _routePoints)
        {
            if (routePoint.Type == type)
            {
                points.Add(routePoint);
            }
        }
        return points;
    }

    public RoutePointBase GetSurvivorPointByDistance(float range, Vector3 pos)
    {
        foreach (RoutePointBase routePoint in _routePoints)
        {
            // The cast is only reached once the type check has passed, because && stops at the
            // first false test.
            if (routePoint.Type == RoutePointType.EnemyAttackPoint &&
                ((EnemyAttackPoint)routePoint).SurvivorOwner != null &&
                Vector2.Distance(pos, routePoint.transform.position) < range)
            {
                return routePoint;
            }
        }
        return null;
    }

    public RoutePointBase GetPointByDistance(RoutePointType type, float range, Vector3 pos)
    {
        foreach (RoutePointBase routePoint in _routePoints)
        {
            if (routePoint.Type == type &&
                Vector2.Distance(pos, routePoint.transform.position) < range)
            {
                return routePoint;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取当前参考点右方指定距离指定类型节点
    /// </summary>
    /// <param name="type"></param>
    /// <param name="range"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public RoutePointBase GetPointByDistanceRigtht(RoutePointType type, float range, Vector3 pos)
    {
        foreach (RoutePointBase routePoint in _routePoints)
        {
            if (routePoint.Type == type &&
                Vector2.Distance(pos, routePoint.transform.position) < range)
            {
                // Only points strictly to the right (greater x) of pos qualify; a point at the
                // same x is skipped.
                if (routePoint.transform.position.x > pos.x)
                {
                    return routePoint;
                }
            }
        }
        return null;
    }
}
