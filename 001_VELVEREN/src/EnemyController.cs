/*
 * Gives an enemy's root its sense of the ground and its moves. Every ground query goes through
 * Probe, a short downward ray against layer 8 that skips colliders registered with
 * SetIgnoreCollision. CheckCTerrain stores the hit in _ground, which OnGround and
 * OnDetachedPlatform then read, so OnDetachedPlatform compares against whatever the previous
 * ground query left. The other methods write the Rigidbody2D's velocity or the transform's x scale
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// the physics driver on an enemy's root, beside its Rigidbody2D: probes the ground (layer 8) under its feet, jumps, knock-back, facing
/// </summary>
public class EnemyController : MonoBehaviour
{
    public float GroundDistance = 0.2f;
    private List<Collider2D> _ignoredColliders = new List<Collider2D>();
    private Collider2D _ground;

    private Rigidbody2D Body
    {
        get { return GetComponent<Rigidbody2D>(); }
    }

    private Collider2D Probe(Vector2 from, out Vector2 normal)
    {
        // The ray is 2 * GroundDistance long, so from a start GroundDistance above the feet it
        // reaches GroundDistance below them: 0.2 above to 0.2 below by default.
        RaycastHit2D hit = Physics2D.Raycast(from, Vector2.down, GroundDistance * 2, 1 << 8);
        normal = hit.normal;
        return (hit.collider != null && !_ignoredColliders.Contains(hit.collider)) ? hit.collider : null;
    }

    public Vector2 CheckCTerrain()
    {
        Vector2 normal;
        _ground = Probe(transform.position + Vector3.up * GroundDistance, out normal);
        // With no ground under the feet the slope defaults to straight up.
        return _ground != null ? normal : Vector2.up;
    }

    public bool OnGround(bool needFalling)
    {
        // While rising faster than 0.01 the enemy counts as airborne even over ground, so the
        // first frames of a jump are not read as landed.
        if (needFalling && Body != null && Body.velocity.y > 0.01f)
        {
            return false;
        }
        CheckCTerrain();
        return _ground != null;
    }

    public bool OnDetachedPlatform()
    {
        Collider2D prevGround = _ground;
        CheckCTerrain();
        // True only on the call where ground was there before and is gone now, as when walking off
        // an edge; the next call returns false because _ground is already null.
        return prevGround != null && _ground == null;
    }

    public bool CheckHeadCollider(Transform head)
    {
        Vector2 normal;
        return Probe(head.position, out normal) != null;
    }

    public void SetIgnoreCollision(Collider2D collider)
    {
        _ignoredColliders.Add(collider);
    }

    public void SetPostion(Vector3 pos)
    {
        transform.position = pos;
        Body.velocity = Vector2.zero;
    }

    public void Jump(Vector2 power)
    {
        Body.velocity = power;
    }

    public void Turn()
    {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    public void Repel(float power)
    {
        // Pushes along the facing sign taken from localScale.x: power 3 on an enemy with x scale
        // -1 gives x velocity -3, and vertical speed is kept.
        Body.velocity = new Vector2(power * Mathf.Sign(transform.localScale.x), Body.velocity.y);
    }

    public void ResetPrevGo()
    {
        Body.velocity = new Vector2(0, Body.velocity.y);
    }
}
