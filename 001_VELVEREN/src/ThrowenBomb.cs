/*
 * Handles a bomb that does not move itself. On each unpaused frame it casts a 1-unit ray straight
 * down against layer 8 and explodes when that layer is found. It also explodes on striking a
 * survivor, whom it damages. If its hp is shot to zero it breaks with a smaller effect instead.
 * Init ignores its start and end points; it only sets the type, damage and hp and registers the
 * bomb with ThrowenObjManager.
 */
using UnityEngine;

public class ThrowenBomb : ThrowenObj
{
    private int missileIndex;
    private Quaternion targetRotation;

    public override void Init(Vector3 startPoint, Vector3 endPoint, float damage)
    {
        _type = ThrowenObjType.Bomb;
        this.damage = damage;
        hp = 1;
        ThrowenObjManager.Instance.Add(this);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameUIManager.Instance.isPause)
        {
            return;
        }
        GroundCheck();

    }

    void GroundCheck()
    {
        Vector2 der;
        float distance = 1;
        Vector2 pos = new Vector2(this.transform.position.x, this.transform.position.y);
        der = Vector2.down;
        // Only whether the count reaches one matters, so five result slots are more than enough.
        RaycastHit2D[] results = new RaycastHit2D[5];
        ContactFilter2D cFilter = new ContactFilter2D();
        cFilter.layerMask = 1 << 8;
        cFilter.useLayerMask = true;
        // Trigger colliders are skipped, so only solid colliders on layer 8 set off the bomb.
        cFilter.useTriggers = false;
        int count = Physics2D.Raycast(pos, der, cFilter, results, distance);
        // The debug line is one unit long because the direction is a unit vector, matching the ray
        // distance.
        Debug.DrawLine(pos, pos + der, Color.yellow);
        if (count >= 1)
        {
            // The bomb leaves the manager before its object is destroyed.
            ThrowenObjManager.Instance.Del(this);
            //特效
            ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileHit, this.transform.position, 5f);
            VibrationDemo.Instance.BomberShake(0.1f);
            MyAudioManager.Instance.Play(AudioName.BigBoom, transform.position, 1, 1.75f, false, false);
            Destroy(this.gameObject);
            RemoveParFromSelf();
        }
    }
    //被击中
    public override void GetHit(float damage)
    {
        // With hp starting at 1, a hit of 1 or more breaks the bomb at once, and a hit of 0.5
        // needs two.
        hp -= damage;
        if (hp <= 0f)
        { 
            ThrowenObjManager.Instance.HitRemove(this);
            Active();
        }
    }
    /// <summary>
    /// Breaking uses a lighter shake (0.03) and a glass sound, where a ground or survivor hit uses
    /// the big explosion and a 0.1 shake.
    /// </summary>
    protected override void Active()
    {
        //特效
        ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileBreak, this.transform.position, 5f); VibrationDemo.Instance.BomberShake(0.03f);
        //声音
        MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.BreakingGlass, 1), transform.position, 0.9f, 0.9f, false, false);
        ThrowenObjManager.Instance.Del(this);

        Destroy(this.gameObject);
        RemoveParFromSelf();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.gameObject.layer)
        {
            //攻击到人物
            case 21:
                // Without a listener the bomb returns here and stays alive.
                if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null)
                {
                    return;
                }
                collision.gameObject.GetComponentInParent<SurvivorHitListener>().GetHit(damage);

                // A survivor hit adds a one-time shake on top of the explosion shake used by the
                // ground hit.
                VibrationDemo.Instance.ShakeOneTime();
                ThrowenObjManager.Instance.Del(this);
                //特效
                ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileHit, this.transform.position, 5f);
                VibrationDemo.Instance.BomberShake(0.1f);
                MyAudioManager.Instance.Play(AudioName.BigBoom, transform.position, 1, 1.75f, false, false);

                Destroy(this.gameObject);
                RemoveParFromSelf();
                break;

            case 15://风场
                break;
        }

    }

    void RemoveParFromSelf()
    {
    }

    void Move()
    {
        if (index < pointCount)
        {
            targetRotation = Quaternion.LookRotation(movePoints[index] - new Vector3(transform.position.x, transform.position.y, movePoints[index].z)) * Quaternion.Euler(0, 90, 0);
            transform.localPosition = movePoints[index];
            index++;

        }
        else
        {
            Destroy(this.gameObject);
            //特效
            ParticlesManager.Instance.CreateParticle(ParticlesManager.MissileBreak, this.transform.position, 5f);
        }
    }

}
