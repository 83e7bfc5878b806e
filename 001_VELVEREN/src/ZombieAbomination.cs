/// <summary>
/// a huge boss zombie (Animator): stomps at the survivors, jumps where a JumpFallPoint says, slams them in range
/// </summary>
public class ZombieAbomination : WalkingZombie
{
    private ZombieAbominationListener listener;

    protected override void InitSelf()
    {
        // Attached to the animator's object, so animation events there reach this zombie.
        listener = animator.gameObject.AddComponent<ZombieAbominationListener>();
        listener.SetOwner(this);
        _canJump = true;
        // It starts the attack at 2.5 units, but Attack reaches 3.5, so a survivor who steps back
        // a little is still slammed.
        _attRange = 2.5f;
        MaxAttackRange = 3.5f;
    }

    public void Attack()
    {
        // With no survivor in reach, the attack flag is cleared and Approach walks again.
        ScratchOrStop();
    }

    public override void OnLand()
    {
        // The base clears the jump flag before the landing sound plays.
        base.OnLand();
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.AbominationLand, -1), transform.position, false, false);
    }

    public void PlayWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.AbominationAttackSlam, -1), transform.position, false, false);
    }

    public void PlayFootstepSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.AbominationFootstep, -1), transform.position, false, false);
    }

    public void PlayKickWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.AbominationDamageTaken, -1), transform.position, false, false);
    }
}
