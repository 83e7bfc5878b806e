/// <summary>
/// on the catch area of a MovingCranePlatform: tells the enemies entering it which platform it is
/// </summary>
public class MovingCranePlatformListener : AnimatorListener<MovingCranePlatform>
{
}
