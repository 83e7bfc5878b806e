/*
 * Lets one bullet pass through several enemies. CheckTrigger handles hits on layer 10 by recording
 * each enemy in penetrateEnemys and counting them against penetrateCount, and it hands every other
 * case to BulletBase's check.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// a rifle bullet or shotgun pellet that goes through up to penetrateCount enemies, hitting each once
/// </summary>
public class K98Bullet : BulletBase
{
    public void SetPenetrateCount(int count)
    {
        penetrateCount = count;
        currPenetrate = 0;
    }

    protected override bool CheckTrigger(ref Vector3 pos)
    {
        RaycastHit2D hit = GetPointOfContact(pos);
        // A miss (contact point at zero), a bullet that has already taken effect, or any layer
        // other than 10 goes to the base behaviour.
        if (hit.point == Vector2.zero || hasEffect || hit.collider.gameObject.layer != 10)
        {
            return base.CheckTrigger(ref pos);
        }
        ZombieController controller = hit.collider.GetComponent<ZombieController>();
        EnemyBase enemy = controller != null ? controller.owner : hit.collider.GetComponentInParent<EnemyBase>();
        if (penetrateEnemys == null)
        {
            penetrateEnemys = new List<EnemyBase>();
        }
        // An enemy already pierced is skipped, so several colliders of one enemy cost no extra
        // hits.
        if (penetrateEnemys.Contains(enemy))
        {
            return false;
        }
        if (currPenetrate < penetrateCount)
        {
            penetrateEnemys.Add(enemy);
            currPenetrate++;
            EnemyCheckHit(hit.collider, hit);
            WorldCheckHit(hit.collider, hit);
            return false;
        }
        // Once penetrateCount enemies are pierced, the next one goes to the base check: with a
        // count of 2, that is the third enemy.
        return base.CheckTrigger(ref pos);
    }
}
