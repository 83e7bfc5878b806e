/*
 * Route point that, on enable, takes the NGPoint type and uses the integer value of currNGPoint as
 * its RoutePointID.
 */
using UnityEngine;

public class NGPoint : RoutePointBase
{
    public NGPointIndex currNGPoint;
    private void OnEnable()
    {
        _type = RoutePointType.NGPoint;
        RoutePointID = (int)currNGPoint;
    }

    private void OnDrawGizmos()
    {
        
    }
    private void Start()
    {
    }

    private void Update()
    {
        
    }
}
