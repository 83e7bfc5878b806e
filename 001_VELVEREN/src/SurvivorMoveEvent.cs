/// <summary>
/// 逃离者移动事件
/// </summary>
public class SurvivorMoveEvent {
	public int index ;
	public int startAt ;//=0:关卡开始时启动；=1：出现新的objective时启动；=2：出现新的objective时结束。
	public int wayPoint ;

	/// <summary>
	/// With startAt 0 the move starts when the level starts, using index 1 and waypoint 0.
	/// </summary>
	public SurvivorMoveEvent ( ) {
		index = 1 ;
		startAt = 0 ;
		wayPoint = 0 ;
	}

	override public string ToString ( ) {
		return "index:" + index + " ,startAt:" + startAt + " ,wayPoint:" + wayPoint ;
	}
}
