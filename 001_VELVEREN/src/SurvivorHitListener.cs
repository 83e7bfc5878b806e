/*
 * Routes damage to whichever owner was set. A survivor takes it as Scratch; otherwise a prop takes
 * it on BODY as buttle.
 */
using UnityEngine;

public class SurvivorHitListener : MonoBehaviour
{
    private SurvivorBase _survivorOwner;
    private PropBase _obsOwner;

    public void SetSurvivorOwner(SurvivorBase survivorOwner)
    {
        _survivorOwner = survivorOwner;
    }

    public SurvivorBase GetSurvivorOwner()
    {
        return _survivorOwner;
    }


    public void SetObsOwner(PropBase obsOwner) {
        _obsOwner = obsOwner;
    }

    public PropBase GetObsOwner() {
        return _obsOwner;
    }

    /// <summary>
    /// A survivor owner wins if both owners are set; with neither set, the damage is dropped.
    /// </summary>
    public void GetHit(float damage) {
        if (_survivorOwner != null) {
            _survivorOwner.GetHit(damage,DamageType.Scratch);
        }else if (_obsOwner != null) {
            _obsOwner.GetHit(EnemyPart.BODY, damage, DamageType.buttle);
        }
    }
}
