using UnityEngine;

/// <summary>
/// an obstacle probe's result for EnemyBase.MoveUp: the normal of the surface to climb
/// </summary>
public struct CheckObsValue
{
    public Vector2 Normal;
}
