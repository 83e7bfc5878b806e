/// <summary>
/// Relays HitEnd to the owning boomer; DieEnd is empty and does nothing.
/// </summary>
public class ZombieBoomerListener : AnimatorListener<ZombieBoomer> {
    private void HitEnd()
    {
        owner.HitEnd();
    }

    private void DieEnd()
    {
    }
}
