/// <summary>
/// on an enemy's shield: the bullets that hit it damage the enemy's shield
/// </summary>
public class SheildListener : AnimatorListener<EnemyBase>
{
    public void ShieldGetHit(float damage)
    {
        owner.ShieldGetHit(damage);
    }
}
