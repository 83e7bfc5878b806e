/// <summary>
/// 场景触发事件
/// </summary>
public class SceneTriggerEvent {
	public int type ;
	//触发事件的类型：1：场景切换，2：场景图片特效
	public string value ;
	public string value2 ;
	public int triggerTime ;
	public float delayedTime ;


	/// <summary>
	/// Defaults to type 1, the scene switch in the field note, and uses empty strings rather than
	/// null for both values.
	/// </summary>
	public SceneTriggerEvent ( ) {
		type = 1 ;
		value = string.Empty ;
		value2 = string.Empty ;
		triggerTime = 0 ;
		delayedTime = 0 ;
	}

	/// <summary>
	/// Lists every field as name:value for logging.
	/// </summary>
	override public string ToString ( ) {
		return "type:" + type + " ,value:" + value + " ,value2:" + value2 + " ,triggerTime:" + triggerTime + " ,delayedTime:" + delayedTime ;
	}
}
