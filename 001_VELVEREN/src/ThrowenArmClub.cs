/*
 * Flies a thrown club in a straight line from its start point toward its end point, spinning every
 * unpaused frame. When it is shot down, hits a survivor or hits a wall, it becomes a falling
 * physics body. Init must run before Start, because Start already moves along the direction Init
 * computes. The club registers with ThrowenObjManager on Init and is removed through Del when it
 * breaks.
 */
using UnityEngine;

public class ThrowenArmClub : ThrowenObj
{
    public Transform ForcePoint;
    private Vector3 targetDirct;
    private float speed;

    
    public override void Init(Vector3 startPoint, Vector3 endPoint, float damage)
    {
        _type = ThrowenObjType.ArmClub;
        // The speed falls between 16 and 18 units per second.
        speed = Random.Range(0.8f, 0.9f) * 20f;
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.damage = damage;
        targetDirct = endPoint-startPoint;
        // If start equals end, the normalized direction is zero and the club stays still until the
        // 5-second destroy.
        targetDirct = targetDirct.normalized;
        hp = 1;
        Destroy(this.gameObject, 5);

        ThrowenObjManager.Instance.Add(this);
    }
    void Start()
    {



        Move();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameUIManager.Instance.isPause)
        {
            return;
        }
        this.transform.RotateAround(Vector3.forward, 0.24f);
        Move();
    }
    void Move()
    {
        // At speed 17 and 60 frames per second, the club moves about 0.28 units per frame.
        this.transform.position += targetDirct * Time.deltaTime * speed;
    }
    //被击中
    public override void GetHit(float damage)
    {
        hp -= damage;
        if (hp <= 0f)
        {
            ThrowenObjManager.Instance.HitRemove(this);
            Active();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        switch (collision.gameObject.layer)
        {
            //攻击到人物
            case 21:
                // Without a listener the club passes on and keeps flying.
                if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null)
                {

                    Debug.Log(collision.gameObject.name);
                    return;
                }
                collision.gameObject.GetComponentInParent<SurvivorHitListener>().GetHit(damage);
                Active();
                break;

            case 15://风场
                break;
            //碰到墙
            case 8:
                Active();
                break;

        }

    }

    void RemoveParFromSelf()
    {
    }
    /// <summary>
    /// The rigidbody is made Dynamic so the broken club falls. The impulse points back along the
    /// flight plus 0.3 up, times 8, so a flight of (1,0,0) gives (-8, 2.4, 0), applied at
    /// ForcePoint to spin it. Destroying only this script stops Update from moving it, while the
    /// object stays 5 more seconds.
    /// </summary>
    void Active()
    {
        ThrowenObjManager.Instance.Del(this);
        //播放颗粒
        ParticlesManager.Instance.CreateParticle(ParticlesManager.DustCloudWood, this.transform.position, 5);
        MyAudioManager.Instance.Play(AudioName.WoodDebris, this.transform.position, 0.8f, 1.2f, true, false);
        Rigidbody2D rigid = this.GetComponent<Rigidbody2D>();
        rigid.bodyType = RigidbodyType2D.Dynamic;
        this.gameObject.layer = 20;
        rigid.AddForceAtPosition(((-targetDirct + new Vector3(0, 0.3f, 0)) * 8f), ForcePoint.position, ForceMode2D.Impulse);
        Destroy(this);
        Destroy(this.gameObject, 5f);
        RemoveParFromSelf();
    }
}
