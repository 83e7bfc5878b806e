using UnityEngine;

/// <summary>
/// an obstacle with hp that the enemies' attacks reach through its HitArea; gone when its hp is out; hp changes are recorded for the replay
/// </summary>
public class SimpleObs : PropBase
{
    public GameObject HitArea;
    public float MaxHp = 100;
    private float hp;

    void Start()
    {
        hp = MaxHp;
        InitBase();
        ObsManager.Instance.Add(this);
        HitArea.AddComponent<SurvivorHitListener>().SetObsOwner(this);
    }

    public override void GetHit(EnemyPart part, float damage, DamageType type)
    {
        if (_isDeath)
        {
            return;
        }
        hp = Mathf.Clamp(hp - damage, 0, MaxHp);
        UnityAllScenesSingleton<ReplayManager>.Instance.ObsHpRecord(ID, hp / MaxHp);
        CheckDeath();
    }

    public void SetHpByReplay(float hpPercent)
    {
        hp = hpPercent * MaxHp;
        CheckDeath();
    }

    private void CheckDeath()
    {
        if (hp <= 0)
        {
            _isDeath = true;
            gameObject.SetActive(false);
        }
    }
}
