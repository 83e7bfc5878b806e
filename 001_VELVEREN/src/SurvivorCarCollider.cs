/*
 * Holds a collision reference point. Its collision handler does nothing.
 */
using UnityEngine;

public class SurvivorCarCollider : MonoBehaviour
{
    public Transform ColliderPoint;
    private void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
