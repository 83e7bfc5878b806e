/// <summary>
/// Relays the attack, attack-end, kick-hit-end and hit-end callbacks one-to-one to the owning
/// crawler.
/// </summary>
public class ZombieCrawlerListener : AnimatorListener<ZombieCrawler> {
    private void AttackEnd() {
        owner.AttackEnd();
    }

    private void Attack() {
        owner.Attack();
    }

    private void KickHitEnd()
    {
        owner.KickHitEnd();
    }
    private void HitEnd()
    {
        owner.HitEnd();
    }
}
