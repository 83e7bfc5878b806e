/// <summary>
/// the Mauser C96's bullet
/// </summary>
public class MauserBullet : BulletBase
{
}
