using UnityEngine;

/// <summary>
/// an enemy's bullet: flies along transform.right and hits the survivors or their car (layer 21), stopped by the ground (layer 8)
/// </summary>
public class EnemyAk47Bullet : BulletBase
{
    public void Init(float speed, float damage, BulletType type)
    {
        Init(speed, damage, type, 1);
    }

    protected override bool CheckTrigger(ref Vector3 pos)
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, pos - transform.position, Vector3.Distance(transform.position, pos), (1 << 8) | (1 << 21));
        if (hit.collider == null || hasEffect)
        {
            return false;
        }
        if (hit.collider.gameObject.layer == 21)
        {
            CarCheckHit(hit.collider, hit);
        }
        hasEffect = true;
        Destroy(gameObject);
        pos = hit.point;
        return false;
    }
}
