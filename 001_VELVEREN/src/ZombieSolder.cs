/*
 * Adds the armed zombie's own parts to the shared walking logic: it starts shooting from 8 units,
 * fires at a survivor up to 10 units away, spawns casings, and lets its gun fall free when it
 * dies.
 */
using UnityEngine;

/// <summary>
/// an armed zombie (Animator): walks at the survivors and, in range, shoots EnemyAk47Bullets at them; drops its gun when it dies
/// </summary>
public class ZombieSolder : WalkingZombie
{
    public GameObject BulletPrefab;
    public GameObject ShellPrefab;
    public Transform ShootPoint;
    public GameObject Weapon;

    private ZombieSolderListener listener;

    protected override void InitSelf()
    {
        listener = animator.gameObject.AddComponent<ZombieSolderListener>();
        listener.SetOwner(this);
        _canJump = true;
        _attRange = 8;
        MaxAttackRange = 10;
    }

    public void Attack()
    {
        if (InRange(MaxAttackRange))
        {
            GameObject bullet = Instantiate(BulletPrefab);
            bullet.transform.position = ShootPoint.position;
            // Turns the bullet so that its right axis points from the muzzle to the target's
            // weight point.
            bullet.transform.rotation = Quaternion.FromToRotation(Vector3.right, _hitTargetAgent.WeightPoint.position - ShootPoint.position);
            bullet.GetComponent<EnemyAk47Bullet>().Init(45, _damage, BulletType.AK47);
            // Each spawned bullet, casing and dropped gun is gone within 5 seconds.
            Destroy(bullet, 5f);
        }
    }

    public void PlayWeaponAttackSound()
    {
        MyAudioManager.Instance.Play(AudioName.SperryBallMachineGunName, transform, false, false);
    }

    public void MonitorWeapon()
    {
        GameObject shell = Instantiate(ShellPrefab);
        shell.transform.position = ShootPoint.position;
        shell.GetComponent<Shell>().Init(0, "");
        Destroy(shell, 5f);
    }

    public void DropWeapon()
    {
        // Reparenting to the zombie's parent keeps the gun in the scene when the zombie's own
        // object is destroyed, and the added Rigidbody2D lets it fall under gravity.
        Weapon.transform.parent = transform.parent;
        Weapon.AddComponent<Rigidbody2D>().gravityScale = DataManager.GScale;
        MyAudioManager.Instance.Play(AudioName.PistolOnFloorName, Weapon.transform.position, false, false);
        Destroy(Weapon, 5f);
    }
}
