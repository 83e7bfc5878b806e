/// <summary>
/// on the area of an AccelerationBands: tells the enemies entering it which band it is
/// </summary>
public class AccelerationBandsListener : AnimatorListener<AccelerationBands>
{
}
