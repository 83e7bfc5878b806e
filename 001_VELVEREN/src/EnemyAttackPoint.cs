using UnityEngine;

/// <summary>
/// what the enemies attack: the survivors' car (SurvivorOwner) or a prop (PropOwner)
/// </summary>
public class EnemyAttackPoint : RoutePointBase
{
    public SurvivorBase SurvivorOwner;
    public PropBase PropOwner;
    public Transform WeightPoint;
    public Transform CarPoint;

    void OnEnable()
    {
        _type = RoutePointType.EnemyAttackPoint;
    }

    public bool OwnerIsDeath()
    {
        if (SurvivorOwner != null)
        {
            return SurvivorOwner.IsDeath;
        }
        return PropOwner == null || PropOwner.IsDeath;
    }
}
