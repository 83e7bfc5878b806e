using System;

/// <summary>
/// 引擎計算使用的常數
/// </summary>
[Serializable]
public class EngineCfg {
	/// <summary>A测试：s弹道计算，正值否，[1,10]</summary>
	public int ABTest ;

	/// <summary>
	/// Defaults ABTest to 1, the low end of the stated range [1,10].
	/// </summary>
	public EngineCfg ( ) {
		ABTest = 1 ;
	}
}
