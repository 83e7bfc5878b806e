using UnityEngine;

/// <summary>
/// the Nazi titan boss (Animator): stomps at the survivors, slams them in range (attack 1) or throws a ThrowenArmClub at them (other attacks)
/// </summary>
public class ZombieAbominationNazi : WalkingZombie
{
    public GameObject ThrowObj;
    public Transform ThrowPos;

    private ZombieAbominationNaziListener listener;

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieAbominationNaziListener>();
        listener.SetOwner(this);
        _canJump = true;
        _attRange = 6;
        MaxAttackRange = 8;
    }

    protected override void PlayDeath()
    {
        MyAudioManager.Instance.Play(AudioName.TitanDeath, transform.position, false, false);
    }

    public void Attack(int type)
    {
        if (type == 1)
        {
            Scratch();
        }
        else if (InRange(MaxAttackRange))
        {
            GameObject obj = Instantiate(ThrowObj);
            obj.transform.position = ThrowPos.position;
            obj.GetComponent<ThrowenArmClub>().Init(ThrowPos.position, _hitTargetAgent.WeightPoint.position, _damage);
        }
    }

    public override void OnLand()
    {
        base.OnLand();
        MyAudioManager.Instance.Play(AudioName.TitanLand, transform.position, false, false);
    }

    public void PlayWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.TitanAtt, transform.position, false, false);
    }

    public void PlayFootstepSound()
    {
        MyAudioManager.Instance.Play(AudioName.TitanFootStep, transform.position, false, false);
    }

    public void PlayKickWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.TitanAtt, transform.position, false, false);
    }
}
