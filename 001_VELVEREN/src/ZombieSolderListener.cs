/// <summary>
/// Relays by-name callbacks one-to-one to the owner: the attack and its end, landing, attack sound,
/// the death, kick-hit and hit ends, and weapon monitoring and dropping. The class holds no state
/// of its own.
/// </summary>
public class ZombieSolderListener : AnimatorListener<ZombieSolder> {
    private void Attack() {
            owner.Attack();
    }

    private void OnLand() {
        owner.OnLand();
    }

    private void PlayWeaponAttackSound() {
        owner.PlayWeaponAttackSound();
    }

    private void AttackEnd() {
        owner.AttackEnd();
    }

    private void DieEnd() {
        owner.DieEnd();
    }

    private void KickHitEnd() {
        owner.KickHitEnd();
    }

    private void HitEnd() {
        owner.HitEnd();
    }

    private void MonitorWeapon() {
        owner.MonitorWeapon();
    }

    private void DropWeapon() {
        owner.DropWeapon();
    }

}
