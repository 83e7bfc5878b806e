/*
 * A grenade round built on BulletBase. InitThrowenGremade sets the blast radius and the damage
 * multiplier. Update defers to BulletBase.Update until the grenade explodes. The CheckTrigger
 * override watches for a contact point, then damages enemies and props within the radius, pushes
 * loose bodies and explodes. After exploding, the isActive flag freezes the grenade until it is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowenGremadeBullet : BulletBase
{
    public GameObject[] Clipes;
    public Transform SmoothPar;
    private float attackRange;
    private float damageRate;
    private bool isActive;

    public void InitThrowenGremade(float attackRange, float damageRate)
    {
        this.attackRange = attackRange;
        this.damageRate = damageRate;
    }
    public override void Init(float speed, float damage, BulletType type, float headshotRate, float range = -1)
    {
        base.Init(speed, damage, type, headshotRate, range);
    }

    void Update()
    {
        if (isActive)
        {
            return;
        }
        base.Update();
    }


    protected override bool CheckTrigger(ref Vector3 pos)
    {
        if (isActive)
        {
            // Once the grenade has exploded, no further contact is checked, so the blast cannot
            // repeat during the short time before destruction.
            return false;
        }

        if (GetPointOfContact(pos).point != Vector2.zero)
        {
            List<EnemyBase> enemys = EnemyManager.Instance.FindEnemys(this.transform.position, attackRange);
            foreach (EnemyBase enemy in enemys)
            {
                // Each enemy in range takes damage times damageRate, so 40 times 1.5 gives 60, as
                // body damage of the boom type.
                enemy.GetHit(EnemyPart.BODY, damage * damageRate, this.transform.position, Vector3.zero, MaxPower, DamageType.boom);

            }
            //范围内的箱子和墙壁
            List<PropBase> props = PropManager.Instance.FindProps(this.transform.position, attackRange, this.gameObject);
            foreach (PropBase prop in props)
            {
                // Props in range are only notified, with zero damage and their own damage type.
                prop.GetHit(0, DamageType.buttle);
            }

            //爆炸范围内的非人物非碰撞物的刚体推一下
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, attackRange, 1 << 14);
            foreach (Collider2D col in cols)
            {
                if (col.GetComponent<Rigidbody2D>() != null)
                {
                    // Each body is pushed directly away from the blast centre with the full
                    // MaxPower impulse, whatever its distance.
                    col.GetComponent<Rigidbody2D>().AddForce((col.transform.position - transform.position).normalized * MaxPower, ForceMode2D.Impulse);
                }
            }
            //爆炸特效
            ActiveBig();
        }
        // Both paths return false.
        return false;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        int layer = collision.gameObject.layer;
        switch (layer)
        {
            //攻击到人物
            case 21:
                if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null)
                {
                    return;
                }
                // A direct survivor hit deals the base damage without triggering the explosion.
                collision.gameObject.GetComponentInParent<SurvivorHitListener>().GetHit(damage);
                break;

            case 15://风场
                break;
        }

    }

    void RemoveParFromSelf()
    {
        SmoothPar.parent = this.transform.parent;
        Destroy(SmoothPar.gameObject, 1.5f);
    }

    void ActiveBig()
    {
        //特效
        ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileHit, this.transform.position, 5f);
        VibrationDemo.Instance.BomberShake(0.1f);
        MyAudioManager.Instance.Play(AudioName.GrenadeBombName, transform.position, false, false);
        // The collider and Clipes are turned off, and the isActive flag stops Update, for the 0.85
        // seconds before the grenade is destroyed. The trail stays 1.5 seconds after being
        // reparented.
        this.GetComponent<Collider2D>().enabled = false;
        foreach (var item in Clipes)
        {
            item.SetActive(false);
        }
        isActive = true;
        Destroy(this.gameObject, 0.85f);
        RemoveParFromSelf();
    }

}
