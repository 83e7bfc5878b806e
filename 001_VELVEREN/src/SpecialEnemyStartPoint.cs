using UnityEngine;

/// <summary>
/// an enemy start over an area (Width wide) where the enemy comes by parachute or out of a tombstone
/// </summary>
public class SpecialEnemyStartPoint : EnemyStartPoint
{
    public SpecialEnemyStartPointType SpecialTpye;
    public float Width = 1;

    public Vector3 GetRandomPos()
    {
        return transform.position + new Vector3(GetRandom(-Width / 2, Width / 2), 0, 0);
    }
}
