using UnityEngine;

/// <summary>
/// on a falling part of a FallSign: hands its first collisions to the sign (shock)
/// </summary>
public class FallSignColliderListener : AnimatorListener<FallSign>
{
    public bool IsShock { get; set; }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Passes itself so the sign can read and set this part's IsShock.
        owner.CollisionEnter(collision, this);
    }
}
