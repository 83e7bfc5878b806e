/*
 * Gives each subclass T one shared component: the first Awake claims the static slot and survives
 * scene loads, and any later copy disables and destroys itself.
 */
using UnityEngine;

/// <summary>
/// 跨场景单例: 每个类型只有一个实例, 切换场景时保留; 重复的实例在 Awake 时销毁
/// </summary>
public class UnityAllScenesSingleton<T> : MonoBehaviour where T : UnityAllScenesSingleton<T>
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                // AddComponent runs Awake at once, which fills _Instance, so the getter returns
                // the new component.
                new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _Instance;
        }
    }

    public static T GetInstance()
    {
        return _Instance;
    }

    public virtual void Awake()
    {
        if (_Instance == null)
        {
            _Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
        else if (_Instance != this)
        {
            enabled = false;
            Destroy(gameObject);
        }
    }
}
