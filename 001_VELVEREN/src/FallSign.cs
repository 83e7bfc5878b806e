/*
 * Breakable sign prop that takes three hits and then splits into three pieces, which damage zombie
 * objects they touch. Awake attaches a trigger listener to each piece and, when shocks are
 * enabled, a collision listener to each shock collider; all of these listeners report back to this
 * one component. TriggerEnter turns a moving piece's contact with a layer-10 object into a single
 * scaled hit per enemy. GetHit counts down health, and Active swaps the intact sign for the pieces
 * and the smoke.
 */
using UnityEngine;

public class FallSign : PropBase
{
  public GameObject Spark;
  public GameObject Circle;

  public GameObject Upper;
  public GameObject Lower;
  public GameObject Righter;
  public GameObject Self;
  public GameObject Smoke;
  public SpriteRenderer[] Clips;
  public GameObject ShockColliderUper;
  public GameObject ShockColliderLower;
  public GameObject ShockColliderRighter;
  /// <summary>
  /// Passed unchanged as the power argument of each enemy GetHit call a piece makes.
  /// </summary>
  public float MaxPower = 1;
       
  void Awake()
  {
    // Three hits break the sign, and each piece hit starts from 100 damage before the level rate
    // is applied.
    _damage = 100;
    _currHp = 3;
    FallSignTriggerListener listenerUpper = Upper.gameObject.AddComponent<FallSignTriggerListener>();
    listenerUpper.SetOwner(this);
    FallSignTriggerListener listenerLower = Lower.gameObject.AddComponent<FallSignTriggerListener>();
    listenerLower.SetOwner(this);
    FallSignTriggerListener listenerRighter = Righter.gameObject.AddComponent<FallSignTriggerListener>();
    listenerRighter.SetOwner(this);
    // Shock listeners are attached only if NeedShock is already set during Awake, so setting it
    // later adds none.
    if(NeedShock)
    {
      FallSignColliderListener listenerShockerUpper = ShockColliderUper.AddComponent<FallSignColliderListener>();
      listenerShockerUpper.SetOwner(this);
      FallSignColliderListener listenerShockerLower = ShockColliderLower.AddComponent<FallSignColliderListener>();
      listenerShockerLower.SetOwner(this);
      FallSignColliderListener listenerShockerRighter = ShockColliderRighter.AddComponent<FallSignColliderListener>();
      listenerShockerRighter.SetOwner(this);
    }

    _type = PropType.FallSign;
    Init();
  }

  void Update()
  {
  }


  /// <summary>
  /// Each shock collider fires ShockBig at most once, because its listener's IsShock flag is set on
  /// the first contact and is not cleared here. Once NeedShock is cleared, no contact fires it.
  /// </summary>
  public void CollisionEnter(Collision2D collision, FallSignColliderListener self)
  {
    if(NeedShock && !self.IsShock)
    {
      self.IsShock = true;
      ShockBig();
    }
  }

  public void TriggerEnter(Collider2D collision, Rigidbody2D rd)
  {
    Debug.Log(collision.name);

    // Contacts from any layer other than 10 are ignored.
    if(collision.gameObject.layer != 10)
    {
      return;
    }
    FallSignTriggerListener listener = rd.GetComponentInChildren<FallSignTriggerListener>();
    if(listener == null)
    {
      return;
    }
    if(!listener.CanTrigger)
    {
      return;
    }
    Debug.Log(rd.velocity.magnitude);
    // A piece that has come to rest stops hitting for good: its listener is switched off and
    // NeedShock is cleared, so it neither deals damage nor shocks again.
    if(rd.velocity.magnitude < 0.01f)
    {
      listener.CanTrigger = false;
      NeedShock = false;
      return;
    }

    EnemyBase target = collision.gameObject.GetComponent<ZombieController>().owner;
    // The hit list belongs to the whole prop, and all three pieces report here, so each enemy is
    // hit at most once per sign.
    if(_hitedEnemys.Contains(target))
    {
      return;
    }
    _hitedEnemys.Add(target);
    MyAudioManager.Instance.Play(AudioName.TitanAtt, transform, false);  

    // Damage is scaled by the level HP rate, so 100 at a rate of 1.5 becomes 150. The
    // Rigidbody2D's current position is given as the hit point.
    collision.gameObject.GetComponent<ZombieController>().owner.GetHit(EnemyPart.BODY, _damage * GameDataManager.Instance.GetLevelData().LevelHPRate, rd.position, Vector3.zero, MaxPower, DamageType.boom);
  }

  public override void GetHit(int index, DamageType type = DamageType.buttle)
  {
    // The index argument plays no part: every call costs one point, so the third call from full
    // health breaks the sign.
    _currHp--;
    if(_currHp <= 0)
    {
      MyAudioManager.Instance.Play(AudioName.RockFall, transform, false);
      GetComponent<Collider2D>().enabled = false;
      // Explosive or burn damage disables the collider but returns before Active, so in that case
      // the sign is not replaced by its pieces.
      if(type == DamageType.boom || type == DamageType.Burn)
      {
        return;
      }
      Active();
    }
  }

  public override void Active()
  {
    // Removes the prop from PropManager, then hides the intact sign and shows the parent object of
    // each piece along with the smoke.
    PropManager.Instance.Del(this);
    Self.SetActive(false);
    Upper.transform.parent.gameObject.SetActive(true);
    Lower.transform.parent.gameObject.SetActive(true);
    Righter.transform.parent.gameObject.SetActive(true);
    Smoke.SetActive(true);
  }
}
