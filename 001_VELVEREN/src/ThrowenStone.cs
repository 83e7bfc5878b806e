/*
 * Throws a stone along a quadratic Bézier arc from start to end, one precomputed point per
 * unpaused frame, spinning as it goes. Init registers it and keeps the child particle trail, Start
 * builds the path, and Update spins and steps it. Being shot or hitting a survivor plays a rock
 * sound and detaches the trail, while running out of points simply removes the stone.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowenStone : ThrowenObj
{


    // Use this for initialization
    public override void Init(Vector3 startPoint, Vector3 endPoint, float damage)
    {
        _type = ThrowenObjType.Stone;
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.damage = damage;
        hp = 1f;
        // Requires a ParticleSystem child; RemoveParFromSelf later detaches its transform.
        SmoothPar=GetComponentInChildren<ParticleSystem>().transform;
        ThrowenObjManager.Instance.Add(this);

    }

    void Start()
    {
        // The apex sits 2.5/9 of the x distance from end toward start, raised 0.2 to 0.4 of the
        // distance above mid height. Start (9,0) and end (0,0) give x 2.5 and a y between 1.8 and
        // 3.6.
        highPoint = new Vector2((startPoint.x - endPoint.x) / 9f * 2.5f + endPoint.x, (startPoint.y + endPoint.y) / 2 + Vector2.Distance(startPoint, endPoint) * Random.Range(0.2f, 0.4f));
        // Factor 6: distance 10 at f_FPS 60 gives 60 frames of flight.
        pointCount = Mathf.RoundToInt(Vector3.Distance(startPoint, endPoint) * 6f * GlobalManager.Instance.f_FPS / 60f);
        index = 0;
        movePoints = new List<Vector3>();
        movePoints.Clear();
        for (int i = 0; i < pointCount; i++)
        {
            Vector3 point1 = Vector3.Lerp(startPoint, highPoint, (float)i / (float)pointCount);
            Vector3 point2 = Vector3.Lerp(highPoint, endPoint, (float)i / (float)pointCount);
            Vector3 point3 = Vector3.Lerp(point1, point2, (float)i / (float)pointCount);
            movePoints.Add(point3);
        }
        Move();
    }

    void Update()
    {
        if (!GameUIManager.Instance.isPause)
        {
            transform.RotateAround(Vector3.forward, 0.1f);
            Move();
        }
    }

    void Move()
    {
        if (index < pointCount)
        {
            transform.localPosition = movePoints[index];
            index++;
        }
        else
        {
            ThrowenObjManager.Instance.Del(this);
            Destroy(gameObject);
            ParticlesManager.Instance.CreateParticle(ParticlesManager.Stone, transform.position, 5f);
        }
    }

    public override void GetHit(float damage)
    {
        // Stops a later hit from repeating HitRemove and Active.
        if (isActive) return;
        hp -= damage;
        if (hp <= 0)
        {
            ThrowenObjManager.Instance.HitRemove(this);
            Active();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 21)
        {
            if (collision.gameObject.GetComponentInParent<SurvivorHitListener>() == null) return;
            collision.gameObject.GetComponentInParent<SurvivorHitListener>().GetHit(damage);
            VibrationDemo.Instance.ShakeOneTime(1.2f);
            Active();
        }
    }

    void RemoveParFromSelf()
    {
        // Reparenting before the deferred Destroy takes effect lets the trail outlive the stone
        // for 2 s.
        SmoothPar.parent = transform.parent;
        Destroy(SmoothPar.gameObject, 2f);
    }

    void Active()
    {
        isActive = true;
        ThrowenObjManager.Instance.Del(this);
        ParticlesManager.Instance.CreateParticle(ParticlesManager.Stone, transform.position, 5f);
        MyAudioManager.Instance.Play(AudioName.RockFall, transform.position);
        Destroy(gameObject);
        RemoveParFromSelf();
    }
}
