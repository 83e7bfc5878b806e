/// <summary>
/// a trigger where an enemy walking by falls down, with the given probability
/// </summary>
public class DownFallPoint : RoutePointBase
{
    public float Probability = 1;

    /// <summary>
    /// Set again on every enable, so a re-enabled point keeps its type.
    /// </summary>
    void OnEnable()
    {
        _type = RoutePointType.DownFallPoint;
    }
}
