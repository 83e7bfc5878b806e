public class SurvivorStartPoint : RoutePointBase
{

    // Use this for initialization
    void OnEnable()
    {
        // Set on every enable so this point always reports the survivor start type.
        _type = RoutePointType.SurvivorStartPoint;
    }
    void OnDrawGizmos()
    {
    }
}
