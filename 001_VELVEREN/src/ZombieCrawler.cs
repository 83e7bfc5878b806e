/// <summary>
/// a crawling zombie (Animator): drags itself along the ground at the survivors and claws them in range
/// </summary>
public class ZombieCrawler : WalkingZombie
{
    private ZombieCrawlerListener listener;

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieCrawlerListener>();
        listener.SetOwner(this);
        _attRange = 1;
        MaxAttackRange = 1.5f;
    }

    public void Attack()
    {
        Scratch();
    }
}
