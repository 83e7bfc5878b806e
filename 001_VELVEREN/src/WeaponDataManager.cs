/*
 * Looks up a weapon's bullet sprite by id under Resources. Resources.Load gives null when no
 * sprite is at that path.
 */
using UnityEngine;

/// <summary>
/// 武器资源: 按武器ID取弹药图标 (Resources/textures/bullet/ID)
/// </summary>
public class WeaponDataManager : UnityAllScenesSingleton<WeaponDataManager>
{
    public Sprite GetBulletSprite(int weaponId)
    {
        return Resources.Load("textures/bullet/" + weaponId, typeof(Sprite)) as Sprite;
    }
}
