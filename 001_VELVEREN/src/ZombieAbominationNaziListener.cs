/// <summary>
/// Relays by-name callbacks one-to-one to the owner, like the plain abomination's relay. It adds an
/// AttackEnd relay, and its Attack passes an int type on to the owner, using 1 when the caller
/// gives none.
/// </summary>
public class ZombieAbominationNaziListener : AnimatorListener<ZombieAbominationNazi> {

    private void Attack(int type = 1) {
        owner.Attack(type);
    }

    private void AttackEnd() {
        owner.AttackEnd();
    }

    private void OnLand() {
        owner.OnLand();
    }

    private void PlayWeaponAttackSound() {
        owner.PlayWeaponAttackSound();
    }


    private void DieEnd()
    {
        owner.DieEnd();
    }
    private void KickHitEnd()
    {
        owner.KickHitEnd();
    }
    private void HitEnd()
    {
        owner.HitEnd();
    }

    private void PlayFootstepSound() {
        owner.PlayFootstepSound();
    }

    private void PlayKickWeaponAttackSound() {
        owner.PlayKickWeaponAttackSound();
    }
}
