using UnityEngine;

/// <summary>
/// on a falling part of a FallSign: hands what the part runs into to the sign, with the part's body
/// </summary>
public class FallSignTriggerListener : AnimatorListener<FallSign>
{
    public bool CanTrigger { get; set; } = true;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Looks on this object first, then up its parents, for the part's body.
        owner.TriggerEnter(collision, GetComponentInParent<Rigidbody2D>());
    }
}
