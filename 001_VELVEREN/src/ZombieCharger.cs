/// <summary>
/// a charging zombie (Animator): walks at the survivors and, in range, charges at three times its speed; the first survivor hit takes its damage
/// </summary>
public class ZombieCharger : WalkingZombie
{
    private ZombieChargerListener listener;
    private string ChargeName = "charge";

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieChargerListener>();
        listener.SetOwner(this);
        _attRange = 6;
    }

    protected override void Approach()
    {
        if (!animator.GetBool(ChargeName) && InRange(_attRange))
        {
            animator.SetBool(ChargeName, true);
            listener.SetActive();
        }
        Walk(animator.GetBool(ChargeName) ? 3 : 1);
    }

    public void ChargerHitGet(SurvivorHitListener shl)
    {
        shl.GetHit(_damage);
        animator.SetBool(ChargeName, false);
    }
}
