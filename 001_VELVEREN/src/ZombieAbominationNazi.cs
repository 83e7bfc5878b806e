/*
 * Adds the titan boss's own parts to the shared walking logic: InitSelf adds its animator listener
 * and sets a start range of 6 and a reach of 8, and Attack either claws the survivor (type 1) or
 * throws a club at it. Init also reads the item's LimitTime. After each base Update, a positive
 * limit is counted in unpaused game time, and once it is used up the boss is reported to
 * EnemyManager and removed without dying.
 */
using AW.Protobuf;
using UnityEngine;

/// <summary>
/// the Nazi titan boss (Animator): stomps at the survivors, slams them in range (attack 1) or throws a ThrowenArmClub at them (other attacks);
/// with a LimitTime (NAZI_TITAN_ZOMBIE_TIMELIMIT) it leaves the level once that much game time has passed
/// </summary>
public class ZombieAbominationNazi : WalkingZombie
{
    public GameObject ThrowObj;
    public Transform ThrowPos;

    private ZombieAbominationNaziListener listener;
    private float _limitTime;
    private float _limitTimer;

    public override void Init(ItemData data, EnemyData enemyData, bool needMove, int typeSet = 0, int baseOrderCount = 0)
    {
        base.Init(data, enemyData, needMove, typeSet, baseOrderCount);
        _limitTime = data.LimitTime;
    }

    protected override void Update()
    {
        base.Update();
        // A limit of zero or less turns the timer off. The readiness and pause checks repeat those
        // in base.Update, because its early returns cannot end this method.
        if (_limitTime <= 0 || _isDeath || !readyToWork || GameUIManager.Instance.isPause)
        {
            return;
        }
        _limitTimer += Time.deltaTime;
        if (_limitTimer >= _limitTime)
        {
            // Leaving this way skips OnDeath, so there is no death animation, death sound or
            // EnemyDeath count.
            EnemyManager.Instance.EnemyDeathByTimeLimit(this);
            Destroy(gameObject);
        }
    }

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
            // InRange has already checked that _hitTargetAgent is set and that its owner is alive.
            GameObject club = Instantiate(ThrowObj);
            club.transform.position = ThrowPos.position;
            club.GetComponent<ThrowenArmClub>().Init(ThrowPos.position, _hitTargetAgent.WeightPoint.position, _damage);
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
