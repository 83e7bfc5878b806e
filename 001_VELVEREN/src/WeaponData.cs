using System;


/// <summary>
/// 武器資料數據
/// </summary>
[Serializable]
public class WeaponData {
//Json 資料數據

/// <summary> ID </summary>>
	public int ID ;

/// <summary> 名稱 </summary>
	public string Name ;

/// <summary> 價格，-1 表示只能通過關卡解鎖 </summary>
	public int Price ;

/// <summary> 升級基礎價格 </summary>
	public int LevelUpBasePrice ;
/// <summary> 升級價格增加值 </summary>
	public int LevelUpBasePriceAddCount ;

/// <summary> 子弹数量，-1无限 </summary>
	public int AmmunitionCount ;
/// <summary> 每级增加数量 </summary>
	public int AmmunitionCountAddCount ;
/// <summary> 子弹总数量上限，影响玩家捡子弹</summary>
	public int TotalAmmunitionCount ;

/// <summary> 伤害 </summary>
	public float Damage ;
/// <summary> 伤害 </summary>
	public float DamageAddCount ;
/// <summary> 爆头几率</summary>
	public float HeadShotRate ;
/// <summary> 爆头几率 增加</summary>
	public float HeadShotRateAddCount ;

/// <summary> 射击速度</summary>
	public float ShootSpeed ;
/// <summary> 射击速度增加</summary>
	public float ShootSpeedAddCount ;
/// <summary> 装弹速度</summary>
	public float ReloadSpeed ;
/// <summary> 装弹速度增加</summary>
	public float ReloadSpeedAddCount ;
/// <summary> 解锁需要的等级 </summary>
	public int UnlockLevel ;

	public float BulletMoveSpeed ;

	/// <summary>
	/// Per the field comments, Price -1 means unlock by level only and AmmunitionCount -1 means
	/// unlimited. HeadShotRate, ShootSpeed and ReloadSpeed start at 1.
	/// </summary>
	public WeaponData ( int id = 0 ) {
		ID = id ;
		Name = string.Empty ;
		Price = - 1 ;
		LevelUpBasePrice = 0 ;
		LevelUpBasePriceAddCount = 0 ;
		AmmunitionCount = - 1 ;
		AmmunitionCountAddCount = 0 ;
		TotalAmmunitionCount = - 1 ;

		Damage = 0 ;
		DamageAddCount = 0 ;

		HeadShotRate = 1.0f ;
		HeadShotRateAddCount = 0 ;

		ShootSpeed = 1.0f ;
		// This is the only nonzero default increment. All other add counts start at 0.
		ShootSpeedAddCount = 0.1f ;

		ReloadSpeed = 1.0f ;
		ReloadSpeedAddCount = 0 ;

		UnlockLevel = 0 ;

		BulletMoveSpeed = 50 ;
	}


	/// <summary>
	/// Copies every field one by one into a new instance. A new field must be added here too, or
	/// the copy keeps the constructor default. Callers must cast the object result.
	/// </summary>
	public object Clone ( ) {
		return new WeaponData ( ) {
			ID = ID ,
				Name = Name ,
				Price = Price ,
				LevelUpBasePrice = LevelUpBasePrice ,
				LevelUpBasePriceAddCount = LevelUpBasePriceAddCount ,
				AmmunitionCount = AmmunitionCount ,
				AmmunitionCountAddCount = AmmunitionCountAddCount ,
				TotalAmmunitionCount = TotalAmmunitionCount ,
				Damage = Damage ,
				DamageAddCount = DamageAddCount ,
				HeadShotRate = HeadShotRate ,
				HeadShotRateAddCount = HeadShotRateAddCount ,
				ShootSpeed = ShootSpeed ,
				ShootSpeedAddCount = ShootSpeedAddCount ,
				ReloadSpeed = ReloadSpeed ,
				ReloadSpeedAddCount = ReloadSpeedAddCount ,
				UnlockLevel = UnlockLevel ,
				BulletMoveSpeed = BulletMoveSpeed
		} ;
	}
}
