/// <summary>
/// the blue man boss (Animator): walks at the survivors, jumps where a JumpFallPoint says, strikes them in range
/// </summary>
public class ZombieBlueManBoss : WalkingZombie
{
    private ZombieBlueManBossListener listener;

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieBlueManBossListener>();
        listener.SetOwner(this);
        _canJump = true;
        MyAudioManager.Instance.Play(AudioName.BlueBossStart, transform.position, false, false);
        _attRange = 2.5f;
        MaxAttackRange = 3.5f;
    }

    public void Attack()
    {
        ScratchOrStop();
    }

    public void PlayWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.BlueBossBlink, -1), transform.position, false, false);
    }
}
