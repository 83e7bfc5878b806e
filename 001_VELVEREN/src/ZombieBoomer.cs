/// <summary>
/// an exploding zombie (Animator): walks at the survivors and blows up beside them, or where it is killed, hurting the survivors within BoomRange
/// </summary>
public class ZombieBoomer : WalkingZombie
{
    public float BoomRange = 3;

    private ZombieBoomerListener listener;

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieBoomerListener>();
        listener.SetOwner(this);
        // The trigger range is 1, while the blast itself reaches BoomRange.
        _attRange = 1;
    }

    protected override void Approach()
    {
        // Reaching range kills it outright: zero hp, the death flag, colliders off, then OnDeath,
        // whose PlayDeath explodes. It never plays an attack animation.
        if (InRange(_attRange))
        {
            _hp = 0;
            _isDeath = true;
            _finalBehitPart = EnemyHitType.BOOMLEFT;
            RemoveAllCollider();
            OnDeath();
        }
        else
        {
            Walk(1);
        }
    }

    /// <summary>
    /// Physics bullets get the plain hit animation here too, never the kickback.
    /// </summary>
    protected override void HitCheck()
    {
        if (_needBeHit)
        {
            animator.SetBool(HitName, true);
            _needBeHit = false;
        }
    }

    protected override void PlayDeath()
    {
        ParticlesManager.Instance.CreateParticle(ParticlesManager.ExplosionBody, transform.position, 3);
        MyAudioManager.Instance.Play(AudioName.BigBoom, transform.position, false, false);
        // Each call of PlayDeath hurts every survivor within BoomRange (3 by default) once with
        // _damage, as boom damage.
        foreach (SurvivorBase survivor in SurvivorMananger.Instance.FindSurvivors(transform.position, BoomRange))
        {
            survivor.GetHit(_damage, DamageType.boom);
        }
    }
}
