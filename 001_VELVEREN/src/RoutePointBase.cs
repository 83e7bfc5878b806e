using UnityEngine;

/// <summary>
/// base of the level's typed points (enemy start, attack, jump, fall, survivor and camera start ...), registered with RoutePointManager
/// </summary>
public class RoutePointBase : ObjectBase
{
    public int RoutePointID;

    [SerializeField]
    protected RoutePointType _type;

    public RoutePointType Type
    {
        get { return _type; }
    }

    public void Init()
    {
        RoutePointManager.Instance.AddPoint(this);
    }
}
