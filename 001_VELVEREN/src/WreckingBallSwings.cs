/*
 * A prop that swings when shot. Awake sets its type and a damage of 100, adds a
 * WreckingBallSwingsListener to the animator's object and calls Init. Only the first hit activates
 * it, which triggers the Swing animation. MonitorBeforeDecouple damages each enemy within Range of
 * the ball at most once. DecouplePrimary then frees the ball as a dynamic physics body.
 */
using UnityEngine;

/// <summary>
/// a wrecking ball on a chain: shot, it swings (Animator); its sweep hits the enemies near the ball, then the ball comes off the chain
/// </summary>
public class WreckingBallSwings : PropBase
{
    public Animator Anima;
    public Rigidbody2D Ball;
    public float Range = 1.5f;
    public float MaxPower = 1;
    private string SwingName = "Swing";

    void Awake()
    {
        _type = PropType.Ball;
        _damage = 100;
        WreckingBallSwingsListener listener = Anima.gameObject.AddComponent<WreckingBallSwingsListener>();
        listener.SetOwner(this);
        Init();
    }

    public override void GetHit(int index, DamageType type = DamageType.buttle)
    {
        // HasActive makes later hits do nothing, so the swing starts only once.
        if (!HasActive)
        {
            Active();
        }
    }

    public override void Active()
    {
        base.Active();
        Anima.SetTrigger(SwingName);
    }

    public void MonitorBeforeDecouple()
    {
        foreach (EnemyBase enemy in EnemyManager.Instance.FindEnemys(Ball.position, Range))
        {
            // _hitedEnemys stops an enemy from being hit again on later calls, so repeated checks
            // during the sweep deal damage once per enemy.
            if (!_hitedEnemys.Contains(enemy))
            {
                _hitedEnemys.Add(enemy);
                MyAudioManager.Instance.Play(AudioName.TitanAtt, transform, false);
                // The damage scales with the level: 100 at a LevelHPRate of 1.5 deals 150.
                enemy.GetHit(EnemyPart.BODY, _damage * GameDataManager.Instance.GetLevelData().LevelHPRate, Ball.position, Vector3.zero, MaxPower, DamageType.boom);
            }
        }
    }

    public void DecouplePrimary()
    {
        // Reparenting to the prop's parent stops the ball following the chain, and Dynamic hands
        // it to physics.
        Ball.transform.parent = transform.parent;
        Ball.bodyType = RigidbodyType2D.Dynamic;
    }
}
