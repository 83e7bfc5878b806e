using UnityEngine;

/// <summary>
/// marks an enemy whose Spine skin is chosen at Init (EnemyBase keeps it in _setSkin; the skin itself is set by SetSkinByName)
/// </summary>
public class SetSpineSkin : MonoBehaviour
{
}
