/// <summary>
/// 镜头移动事件
/// </summary>
public class CameraMoveEvent {
	public int moveType ;// =1缓动移动，瞬间移动。
	public int index ;
	public float time ;
	public int triggerTime ;
	public float offsetX ;
	public float offsetY ;
	public float delayedTime ;

	/// <summary>
	/// Defaults to moveType 1, the eased move according to the field note, with every offset and
	/// timing value at zero.
	/// </summary>
	public CameraMoveEvent ( ) {
		moveType = 1 ;
		index = 0 ;
		time = 0 ;
		triggerTime = 0 ;
		offsetX = 0 ;
		offsetY = 0 ;
		delayedTime = 0 ;
	}

	/// <summary>
	/// Writes each field as name:value, separated by commas, for logging.
	/// </summary>
	override public string ToString ( ) {
		return "moveType:" + moveType + " ,index:" + index + " ,time:" + time + " ,triggerTime:" + triggerTime + " ,offsetX:" + offsetX + " ,offsetY:" + offsetY + " ,delayedTime:" + delayedTime ;
	}
}
