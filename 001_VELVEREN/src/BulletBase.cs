/*
 * Moves a projectile each frame along its local right axis and handles the first collider met on
 * that step, by raycasting from the current position to the next one. Update runs CheckRange, then
 * CheckTrigger, then Move. CheckTrigger sorts the hit by layer, hands it to EnemyCheckHit,
 * PropCheckHit or EnemyBulletCheckHit, and also calls WorldCheckHit for effects. It then reports
 * the shot to ScoreManager and destroys the bullet. Init must run before the first Update, since
 * it sets speed, damage, the start point and the back child that WorldCheckHit reads.
 */
using OBTETIA.Util;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletBase : MonoBehaviour
{
    /// <summary>
    /// Multiplier applied to MaxPower before it is passed to DestroableBase.GetHit, so the default
    /// power 0.2 reaches destroyable objects as 1.0.
    /// </summary>
    static protected float DestroablePropPhysicsCorrection = 5;
    protected float speed;
    protected float damage;

    protected BulletType type;

    protected float StartAttenuationDist; //开始衰减的一个距离，范围内均为正常速度
    protected float MaxAttenuationDist; //到达最远的距离

    protected bool UsePhysics = false;

    /// <summary>
    /// Also passed to EnemyBase.GetHit and, scaled, to destroyables, so it matters even when
    /// SetPhysicsInfo was never called.
    /// </summary>
    protected float MaxPower = 0.2f; //使用物理引擎时受到的力
    protected Transform back;
    protected Transform front;
    protected Rigidbody2D rigidbody;
    protected float range;
    protected bool needDeleteByRange;
    protected Vector2 startPos;
    /// <summary>
    /// Set once a hit has been handled; CheckTrigger returns early while it is true, so within this
    /// class a bullet acts on at most one collider.
    /// </summary>
    protected bool hasEffect = false;
    protected float headshotRate;

    /// <summary>
    /// Stays 1 unless the ObsKillerRate setter is used, so CarCheckHit damage is unscaled by
    /// default.
    /// </summary>
    protected float obsKillerRate = 1;

    protected List<EnemyBase> penetrateEnemys;
    protected int penetrateCount;//穿透次数
    protected int currPenetrate;//当前穿透数
    protected PenetrateType penetrateType;//决战武器穿透类型

    public float Damage
    {
        get { return damage; }
    }
    public float ObsKillerRate
    {
        set { obsKillerRate = value; }
    }

    /// <summary>
    /// Any negative range, including the default -1, disables range culling. startPos is read from
    /// the current transform, so the bullet must already be placed at its muzzle when Init is
    /// called. The "back" and "front" children are looked up by name and may be null if absent.
    /// </summary>
    public virtual void Init(float speed, float damage, BulletType type,float headshotRate, float range = -1)
    {
        if (range < 0)
        {
            needDeleteByRange = false;
        }
        else
        {
            needDeleteByRange = true;
        }
        hasEffect = false;
        this.range = range;
        startPos = transform.position;
        this.headshotRate = headshotRate;
        this.speed = speed;
        this.damage = damage;
        this.type = type;
        rigidbody = GetComponent<Rigidbody2D>();
        back = transform.Find("back");
        front = transform.Find("front");
    }


    /// <summary>
    /// 设置物理信息
    /// </summary>
    /// <param name="MaxPower">受力</param>
    /// <param name="StartAttenuationDist">开始衰减的一个距离，范围内均为正常速度</param>
    /// <param name="MaxAttenuationDist">到达最远的距离</param>
    public void SetPhysicsInfo(float MaxPower,float StartAttenuationDist, float MaxAttenuationDist)
    {
        UsePhysics = true;
        this.MaxPower = MaxPower;
        this.StartAttenuationDist = StartAttenuationDist;
        this.MaxAttenuationDist = MaxAttenuationDist;
    }

    protected void Update()
    {
        CheckRange();

        // The candidate position is one frame of travel, for example speed 50 at deltaTime 0.02
        // gives 1 unit. CheckTrigger may pull it back to the contact point before Move applies it.
        Vector3 pos = transform.position + transform.right * speed * Time.deltaTime;
        CheckTrigger(ref pos);

        Move(pos);
    }

    IEnumerator HideSelf()
    {
        // Fades the first child sprite over three waits, removing one third of the starting alpha
        // each time. From alpha 1 this gives about 0.67, then 0.33, then 0, and then the object is
        // destroyed immediately.
        SpriteRenderer renderer = GetComponentInChildren<SpriteRenderer>();
        float startA = renderer.color.a;
        float minus = startA / 3;
        for (int i = 0; i < 3; i++)
        {
            renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, renderer.color.a - minus);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        DestroyImmediate(gameObject);
    }
    /// <summary>
    /// 子弹如打开了射程，则检查是否超过了射程
    /// </summary>
    protected virtual void CheckRange()
    {
        if (needDeleteByRange && Vector2.Distance((Vector2)transform.position, startPos) > range)
        {
            // Cleared before starting the fade so the coroutine is started only once, although
            // Update keeps running during the fade.
            needDeleteByRange = false;
            StartCoroutine(HideSelf());
        }
    }

    protected virtual void Move(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// 根据目标点检测是否会撞到什么,并修改点位置(为在目标处停止）
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    protected virtual bool CheckTrigger(ref Vector3 pos)
    {
        RaycastHit2D hit = GetPointOfContact(pos);
        HitType currHit = HitType.UNDEFINE;
        // A zero contact point is how a ray that hit nothing is recognised here.
        if (hit.point == Vector2.zero)
        {
            return false;
        }
        if (hasEffect)
        {
            return false;
        }
        int partCount = -1;
        Collider2D collier = hit.collider;
        // Layer 10 is treated as an enemy; WorldCheckHit still runs afterwards so tag-based
        // effects and destroyable pushes apply to enemy colliders too.
        if (collier.gameObject.layer == 10)
        {
            currHit = HitType.ENEMY;
            partCount = EnemyCheckHit(collier, hit);
            WorldCheckHit(collier, hit);
        }
        else if (collier.gameObject.layer == 8 || collier.gameObject.layer == 12)
        {
            currHit = HitType.WORlD;
            WorldCheckHit(collier, hit);
        }
        else if (collier.gameObject.layer == 14)
        {
            currHit = HitType.PROP;
            PropCheckHit(collier);
            WorldCheckHit(collier, hit);
        }
        else if (collier.gameObject.layer == 22 || collier.gameObject.layer == 29)
        {
            currHit = HitType.PROP;
            EnemyBulletCheckHit(collier);
            WorldCheckHit(collier, hit);
        }
        
        // Enemy hits are scored inside SendDamage. Prop hits report UNDEFINED with 0, and anything
        // else reports NONE with -1. A layer present in the raycast mask but absent from these
        // branches ends up in that last case and still destroys the bullet.
        if (currHit == HitType.ENEMY)
        {
        }
        else if (currHit == HitType.PROP)
        {
            ScoreManager.Instance.GetShoot(EnemyPart.UNDEFINED, 0);
        }
        else
        {
            ScoreManager.Instance.GetShoot(EnemyPart.NONE, -1);
        }
        hasEffect = true;
        // Destroy is deferred to the end of the frame, so Update still moves the bullet to the
        // contact point assigned just below.
        Destroy(gameObject);
        pos = hit.point;
        return false;

    }

    protected virtual RaycastHit2D GetPointOfContact(Vector3 pos)
    {

        // Casts only over this frame's path, from the current position towards pos for exactly
        // that distance. The layer mask holds the same six layers that CheckTrigger branches on,
        // so the two must be changed together.
        return Physics2D.Raycast(transform.position, (pos - transform.position), Vector3.Distance(transform.position, pos), (1 << 8) | (1 << 10) | (1 << 12) | (1 << 14) | (1 << 22) | (1 << 29));
    }

    /// <summary>
    /// Maps the collider name to a part number by substring tests, and the first matching branch
    /// wins. For example "RightShoulder" gives 6, "FrontShin" gives 4 and "LeftFoot" gives 2. A
    /// name containing both Right and Head gives 6, because the right arm test comes first. An
    /// unmatched name keeps -1 and is logged, but damage is still sent. The numbers match
    /// SendDamage: 1 left arm, 2 left foot, 3 body, 4 right foot, 5 head, 6 right arm, 7 rope, 8
    /// balloon.
    /// </summary>
    protected virtual int EnemyCheckHit(Collider2D collier, RaycastHit2D hit)
    {
        int partCount = -1;
        GameObject currObj = collier.gameObject;
        string name = currObj.name;
        //major part check
        if ((name.Contains("Right") || name.Contains("right")) && (name.Contains("Arm") || name.Contains("Shoulder") || name.Contains("arm") || name.Contains("shoulder")))
        {
            partCount = 6;
        }
        else if (name.Contains("Head") || name.Contains("head"))
        {
            partCount = 5;
        }
        else if ((name.Contains("Right") || name.Contains("right")) && (name.Contains("Leg") || name.Contains("Foot") || name.Contains("leg") || name.Contains("foot")))
        {
            partCount = 4;
        }
        else if (name.Contains("Body") || name.Contains("Pelvis") || name.Contains("body") || name.Contains("pelvis"))
        {
            partCount = 3;
        }
        else if ((name.Contains("Left") || name.Contains("left")) && (name.Contains("Leg") || name.Contains("Foot") || name.Contains("leg") || name.Contains("foot")))
        {
            partCount = 2;
        }
        else if ((name.Contains("Left") || name.Contains("left")) && (name.Contains("Arm") || name.Contains("Shoulder") || name.Contains("arm") || name.Contains("shoulder")))
        {
            partCount = 1;
        }
        //second part check
        else if (name.Contains("SperryBallTurret"))
        {
            partCount = 3;
        }
        else if (name.Contains("Balloon") || name.Contains("balloon"))
        {
            partCount = 8;
        }
        else if (name.Contains("Rope") || name.Contains("rope"))
        {
            partCount = 7;
        }
        //Front Arm, hand, EI
        else if ((name.Contains("Front") || name.Contains("front")) && (name.Contains("Arm") || name.Contains("Hand") || name.Contains("arm") || name.Contains("hand") || name.Contains("EI") || name.Contains("ei")))
        {
            partCount = 6;
        }
        //Head
        else if (name.Contains("Head") || name.Contains("head"))
        {
            partCount = 5;
        }
        //Front leg, feet, shin, foot
        else if ((name.Contains("Front") || name.Contains("front")) && (name.Contains("Leg") || name.Contains("Foot") || name.Contains("leg") || name.Contains("foot") || name.Contains("Shin") || name.Contains("shin")))
        {
            partCount = 4;
        }
        //Crotch || Chest || Belly || Chin
        else if (name.Contains("Crotch") || name.Contains("Chest") || name.Contains("crotch") || name.Contains("chest") || name.Contains("Belly") || name.Contains("belly") || name.Contains("Chin") || name.Contains("chin") || name.Contains("Torso") || name.Contains("torso"))
        {
            partCount = 3;
        }
        //Back leg, feet, shin, foot, toe
        else if ((name.Contains("Back") || name.Contains("back")) && (name.Contains("Leg") || name.Contains("Foot") || name.Contains("leg") || name.Contains("foot") || name.Contains("Shin") || name.Contains("shin") || name.Contains("Toe") || name.Contains("toe")))
        {
            partCount = 2;
        }
        //back arm, hand, EI
        else if ((name.Contains("Back") || name.Contains("back")) && (name.Contains("Arm") || name.Contains("Hand") || name.Contains("arm") || name.Contains("hand") || name.Contains("EI") || name.Contains("ei")))
        {
            partCount = 1;
        }
        else
        {
            OBTETIA_Debug.Log(name + " undefine");
        }

        // The damage target is resolved before sending. A Spine bone collider is redirected to its
        // SkeletonUtility object, and a ZombieController collider to its owner. Otherwise the
        // collider object itself is the target, and any exception on the zombie path is logged
        // instead of thrown.
        if (collier.gameObject.GetComponentInParent<SkeletonUtilityBone>() != null)
        {
            GameObject realObj;
            realObj = collier.gameObject.GetComponentInParent<SkeletonUtilityBone>().skeletonUtility.gameObject;
            SendDamage(realObj, partCount, hit);
        }
        else if (collier.gameObject.GetComponent<ZombieController>() != null)
        {
            try
            {
                GameObject realObj;
                realObj = collier.gameObject.GetComponent<ZombieController>().owner.gameObject;
                SendDamage(realObj, partCount, hit);
            }
            catch (System.Exception e)
            {
                Debug.LogError(collier.name + " " + e.ToString());
            }
        }
        else
        {
            SendDamage(collier.gameObject, partCount, hit);
        }
        return partCount;
    }
    /// <summary>
    /// Needs an EnemyBase on the resolved object; without one it logs and returns without scoring.
    /// The int returned by EnemyBase.GetHit is passed on to ScoreManager with the part that was
    /// hit.
    /// </summary>
    protected virtual void SendDamage(GameObject currObj, int partCount, RaycastHit2D hit)
    {
        EnemyBase enemyBase = currObj.GetComponent<EnemyBase>();
        int finalPartType = -1;
        Vector3 hitPoint = hit.point;
        Vector3 hitDir = hit.normal;
        if (enemyBase == null)
        {
            OBTETIA_Debug.LogError(currObj + " get enemybase fault!");
            return;
        }
        DamageType damageType;
        switch (type)
        {
            case BulletType.MG42:
                damageType = DamageType.buttle;
                break;
            case BulletType.Spas:
                // Spas shots hit as physicsBullet up to two thirds of the range and as buttle
                // beyond it. With range 9 the switch is at 6 units. With the default range -1 the
                // threshold is negative, so every Spas hit uses buttle.
                if (Vector2.Distance(transform.position, startPos) > range / 3 * 2)
                {
                    damageType = DamageType.buttle;
                }
                else
                {
                    damageType = DamageType.physicsBullet;
                }
                break;
            default:
                damageType = DamageType.buttle;
                break;
        }

        if (partCount == 8)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.BALLOON, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.BALLOON, finalPartType);
        }
        else if (partCount == 7)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.ROPE, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.ROPE, finalPartType);
        }
        else if (partCount == 6)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.RIGHT_ARM, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.RIGHT_ARM, finalPartType);
        }
        else if (partCount == 5)
        {
            // The headshot multiplier applies only when HeadProduct is false. For example, damage
            // 10 with headshotRate 2 sends 20.
            finalPartType = enemyBase.GetHit(EnemyPart.HEAD, (enemyBase.HeadProduct? damage : damage* headshotRate), hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.HEAD, finalPartType);
        }
        else if (partCount == 4)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.RIGHT_FOOT, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.RIGHT_FOOT, finalPartType);
        }
        else if (partCount == 3)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.BODY, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.BODY, finalPartType);
        }
        else if (partCount == 2)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.LEFT_FOOT, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.LEFT_FOOT, finalPartType);
        }
        else if (partCount == 1)
        {
            finalPartType = enemyBase.GetHit(EnemyPart.LEFT_ARM, damage, hitPoint, hitDir, MaxPower, damageType);
            ScoreManager.Instance.GetShoot(EnemyPart.LEFT_ARM, finalPartType);
        }
        else
        {
            OBTETIA_Debug.Log(enemyBase.name + " undefine");
            ScoreManager.Instance.GetShoot(EnemyPart.UNDEFINED, finalPartType);
        }
    }

    /// <summary>
    /// Finds a SurvivorHitListener on the collider or a parent. Damage is multiplied by
    /// obsKillerRate only when that listener reports an obstacle owner.
    /// </summary>
    public virtual void CarCheckHit(Collider2D collier, RaycastHit2D hit)
    {
        SurvivorHitListener survivorHit = collier.gameObject.GetComponentInParent<SurvivorHitListener>();

        if (survivorHit != null)
        {
            if (survivorHit.GetObsOwner() != null)
            {
                survivorHit.GetHit(damage * obsKillerRate);
            }
            else
            {
                survivorHit.GetHit(damage);
            }
        }
    }
    public virtual void WorldCheckHit(Collider2D collier, RaycastHit2D hit)
    {
        GameObject currObj = collier.gameObject;
        Vector2 currHitDirection = hit.normal;


        GameObject effect;
        // Particle rotation comes from the angle between the back child and the contact point,
        // offset by 90 degrees. This needs the back child that Init found.
        float angle = Tools.Angle_360(back.position, hit.point) - 90;

        if (hit.collider.gameObject.GetComponent<DestroableBase>() != null)
        {
            hit.collider.gameObject.GetComponent<DestroableBase>().GetHit(hit.point, hit.normal, MaxPower * DestroablePropPhysicsCorrection);
        }

        // Tags are compared in order and only one branch runs. Plane and Floor share the same
        // effect, Meat and Water produce nothing, and Glass plays only a sound.
        if (currObj.tag == WorldTag.Tag_Glass)
        {
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.GlassBeHit, -1), Camera.main.transform, 0.6F);
        }
        else if (currObj.tag == WorldTag.Tag_Plane)
        {
            effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.PlaneHit, hit.point, 2);
            effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.MissHit), Camera.main.transform);
        }
        else if (currObj.tag == WorldTag.Tag_Floor)
        {
            effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.PlaneHit, hit.point, 2);
            effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.MissHit), Camera.main.transform);
        }
        else if (currObj.tag == WorldTag.Tag_Meat)
        {
        }
        else if (currObj.tag == WorldTag.Tag_Metal)
        {
            effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.BulletRicochet, hit.point, 2);
            effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.MetalBeHit, -1), Camera.main.transform, 0.6F);
        }
        else if (currObj.tag == WorldTag.Tag_Water)
        {
        }
        else if (currObj.tag == WorldTag.Tag_Wood)
        {
            effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.PlaneHit, hit.point, 2);
            effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.WoodBeHit, -1), Camera.main.transform);

            effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.SmallWoodHit, hit.point, 2);
            effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
        else if (currObj.tag == WorldTag.Tag_EE)
        {
            effect = ParticlesManager.Instance.CreateParticle(ParticlesManager.BulletRicochet, hit.point, 2);
            effect.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            MyAudioManager.Instance.Play(AudioName.GetAudioByIndex(AudioName.EEBeHit, 2), Camera.main.transform);
        }


    }

    /// <summary>
    /// Checks run in order and the first applicable component wins. A Rope object must be named
    /// "Rope" followed only by digits, since the rest of the name is parsed as the index passed to
    /// its owner. Shields take double damage from AK47 bullets.
    /// </summary>
    public virtual void PropCheckHit(Collider2D collier)
    {
        GameObject currObj = collier.gameObject;
        string name = currObj.name;
        if (name.Contains("Rope"))
        {
            if (currObj.GetComponent<Rope>() != null)
            {
                currObj.GetComponent<Rope>().Owner.GetHit(int.Parse(name.Replace("Rope", string.Empty)), DamageType.buttle);
            }
        }
        else if (collier.GetComponent<SheildListener>() != null)
        {
            if (type == BulletType.AK47)
            {
                collier.GetComponent<SheildListener>().ShieldGetHit(damage * 2);
            }
            else
            {
                collier.GetComponent<SheildListener>().ShieldGetHit(damage);
            }
        }
        else if (currObj.GetComponent<Rigidbody2D>() != null)
        {
            if (UsePhysics)
            {
                // The push uses the distance between the two object centres, not the contact
                // point, clamped between the two attenuation distances. With start 2 and max 10, a
                // distance of 6 gives (10 - 6) / (10 - 2) = 0.5. With MaxPower 0.2 that is an
                // impulse of 10 along the direction. At 2 or closer the full force is applied, and
                // at 10 or farther none.
                Vector2 direction = collier.transform.position - transform.position;
                float distance = direction.magnitude;
                distance = Mathf.Clamp(distance, StartAttenuationDist, MaxAttenuationDist);
                float Attenuation = (MaxAttenuationDist - distance) / (MaxAttenuationDist - StartAttenuationDist);
                currObj.GetComponent<Rigidbody2D>().AddForce(direction.normalized * Attenuation * MaxPower * 100, ForceMode2D.Impulse);
            }
        }
        else if (currObj.GetComponentInParent<PropBase>() != null)
        {
            // PropBase objects receive zero damage here; only the hit itself is reported to them.
            currObj.GetComponentInParent<PropBase>().GetHit(0, DamageType.buttle);
        }

    }

    /// <summary>
    /// Damages thrown objects on the two projectile layers by the bullet's full damage.
    /// </summary>
    protected virtual void EnemyBulletCheckHit(Collider2D collier)
    {
        GameObject currObj = collier.gameObject;
        string name = currObj.name;
        if (collier.GetComponent<ThrowenObj>() != null)
        {
            collier.GetComponent<ThrowenObj>().GetHit(damage);
        }
    }
}
