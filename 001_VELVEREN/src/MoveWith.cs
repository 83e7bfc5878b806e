using UnityEngine;

/// <summary>
/// a background part that follows the target's moves by Rate (parallax)
/// </summary>
public class MoveWith : MonoBehaviour
{
    public Transform target;
    public float Rate = 1;

    private Vector3 lastTargetPos;
    private Transform lastTarget;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        if (lastTarget == target)
        {
            transform.position = transform.position + (target.position - lastTargetPos) * Rate;
        }
        lastTarget = target;
        lastTargetPos = target.position;
    }
}
