using System.Collections.Generic;

/// <summary>
/// base of the level props: registered with PropManager, shown when the level's PropActive set allows it
/// </summary>
public class PropBase : ObjectBase
{
    public bool NeedShock;

    protected PropType _type;
    protected float _damage;
    protected int _currHp;
    protected bool _isDeath;
    protected List<EnemyBase> _hitedEnemys = new List<EnemyBase>();

    public PropType Type
    {
        get { return _type; }
    }

    public bool IsDeath
    {
        get { return _isDeath; }
    }

    /// <summary>
    /// a prop is active once PropManager has let it go (Del)
    /// </summary>
    public bool HasActive
    {
        // Del takes the prop out of PropManager, so not finding itself means it was activated; a
        // prop never added also counts as active.
        get { return PropManager.Instance.FindPropByID(ID) != this; }
    }

    protected void Init()
    {
        PropManager.Instance.Add(this);
        // A prop left off by the level's PropActive set is hidden but stays registered.
        if (!UnityAllScenesSingleton<GameDataManager>.Instance.PropActiveSet(ID))
        {
            gameObject.SetActive(false);
        }
    }

    protected void InitBase()
    {
        Init();
    }

    /// <summary>
    /// a falling part hit the ground hard: the screen shakes
    /// </summary>
    protected void ShockBig()
    {
        VibrationDemo.Instance.BomberShake(0.1f);
    }

    public virtual void GetHit(int index, DamageType type = DamageType.buttle)
    {
    }

    public virtual void GetHit(EnemyPart part, float damage, DamageType type)
    {
    }

    public virtual void Active()
    {
        PropManager.Instance.Del(this);
    }

    public void ActiveByReplay()
    {
        // Checked so that a replayed activation cannot remove the prop twice.
        if (!HasActive)
        {
            Active();
        }
    }
}
