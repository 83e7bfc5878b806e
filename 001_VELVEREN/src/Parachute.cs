using UnityEngine;

/// <summary>
/// the parachute an enemy arrives by: drifts down with the enemy hanging at CatchPoint until the enemy lands (or dies), then folds away
/// </summary>
public class Parachute : PropBase
{
    public Transform CatchPoint;
    public float FallSpeed = 1.5f;
    private EnemyBase _owner;
    private bool _landed;

    void Awake()
    {
        _type = PropType.Parachute;
    }

    public void SetOwner(EnemyBase owner)
    {
        _owner = owner;
        MyAudioManager.Instance.Play(AudioName.ParachuteOpen, transform.position, false, false);
    }

    public void SetMaskLayer(int baseOrderCount)
    {
        foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
        {
            renderer.sortingOrder += baseOrderCount * DataManager.ENEMY_ORDER_IN_LAYER_INVOKE_COUNT;
        }
    }

    void Update()
    {
        if (!_landed)
        {
            transform.position += Vector3.down * FallSpeed * Time.deltaTime;
            if (_owner == null)
            {
                Land();
            }
        }
    }

    public void Land()
    {
        _landed = true;
        MyAudioManager.Instance.Play(AudioName.ParachuteClose, transform.position, false, false);
        Destroy(gameObject, 1f);
    }
}
