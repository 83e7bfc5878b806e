using UnityEngine;

/// <summary>
/// a band on the ground that changes the speed of the enemies walking over its Area (SpeedRate &gt; 1 faster, &lt; 1 slower)
/// </summary>
public class AccelerationBands : PropBase
{
    public Collider2D Area;
    public float SpeedRate = 1;

    void Start()
    {
        InitBase();
        Area.gameObject.AddComponent<AccelerationBandsListener>().SetOwner(this);
    }
}
