/// <summary>
/// Relays the attack and the death, kick-hit and hit end callbacks to the owning floater.
/// AnimationTrigger is a second route into Attack.
/// </summary>
public class ZombieFloaterListener : AnimatorListener<ZombieFloater> {

    private void Attack()
    {
        owner.Attack();
    }

    private void DieEnd() {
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
    private void AnimationTrigger() {
        Attack();
    }
}
