/// <summary>
/// Relays the attack, attack end, landing, attack sound and the death, kick-hit and hit end
/// callbacks one-to-one to the owning runner. The class adds no logic of its own.
/// </summary>
public class ZombieRunnerListener : AnimatorListener<ZombieRunner> {

    private void AttackEnd() {
        owner.AttackEnd();
    }

    private void OnLand() {
        owner.OnLand();
    }

    private void Attack()
    {
        owner.Attack();
    }

    private void PlayWeaponAttackSound() {
        owner.PlayWeaponAttackSound();
    }


    private void DieEnd()
    {
        owner.DieEnd();
    }
    private void KickHitEnd() {
        owner.KickHitEnd();
    }
    private void HitEnd() {
        owner.HitEnd();
    }
}
