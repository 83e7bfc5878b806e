/*
 * Base for objects thrown by enemies. Init stores the flight's start, end and damage, and
 * registers the object with ThrowenObjManager. GetHit wears hp down; at zero or below, it reports
 * the hit removal and calls Active, which unregisters and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// base of the objects the enemies throw (stone, bomb, arm club, missile): registered with ThrowenObjManager, can be shot down
/// </summary>
public class ThrowenObj : ObjectBase
{
    public Transform SmoothPar;

    protected ThrowenObjType _type;
    protected Vector3 startPoint;
    protected Vector3 endPoint;
    protected Vector3 highPoint;
    protected float damage;
    protected float hp;
    protected int pointCount;
    protected int index;
    protected List<Vector3> movePoints;
    protected bool isActive;

    public ThrowenObjType Type
    {
        get { return _type; }
    }

    public virtual void Init(Vector3 startPoint, Vector3 endPoint, float damage)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.damage = damage;
        ThrowenObjManager.Instance.Add(this);
    }

    public virtual void GetHit(float damage)
    {
        hp -= damage;
        if (hp <= 0)
        {
            ThrowenObjManager.Instance.HitRemove(this);
            // Active is virtual, so subclasses can add their own effect before the base removes
            // the object.
            Active();
        }
    }

    protected virtual void Active()
    {
        isActive = true;
        ThrowenObjManager.Instance.Del(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// The replay reaches Active directly, without the HitRemove report that GetHit makes.
    /// </summary>
    public void ActiveByReplay()
    {
        Active();
    }
}
