using UnityEngine;

/// <summary>
/// marks the single way route of a level view
/// </summary>
public class ZombieTarget : MonoBehaviour
{
}
