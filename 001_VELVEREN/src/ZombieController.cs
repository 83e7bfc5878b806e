using UnityEngine;

/// <summary>
/// on each hit collider of an enemy: the enemy it belongs to (set by EnemyBase.SetCollider)
/// </summary>
public class ZombieController : MonoBehaviour
{
    public EnemyBase owner;
}
