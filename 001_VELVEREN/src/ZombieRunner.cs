/// <summary>
/// a fast zombie (Animator): runs along the ground at the survivors, jumps where a JumpFallPoint says, claws them in range
/// </summary>
public class ZombieRunner : WalkingZombie
{
    private ZombieRunnerListener listener;

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieRunnerListener>();
        listener.SetOwner(this);
        _canJump = true;
        _attRange = 1.5f;
        MaxAttackRange = 2;
    }

    public void Attack()
    {
        Scratch();
    }

    public void PlayWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.ZombieAttack, -1), transform.position, false, false);
    }
}
