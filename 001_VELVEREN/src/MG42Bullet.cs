/// <summary>
/// the player's ordinary bullet
/// </summary>
public class MG42Bullet : BulletBase
{
}
