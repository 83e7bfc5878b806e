using System;
using System.Collections.Generic;

/// <summary>
/// weaponData.json 的根（JsonUtility 不能直接读数组）
/// </summary>
[Serializable]
public class AllWeaponData
{
    public List<WeaponData> Weapons = new List<WeaponData>();
}
