/// <summary>
/// 对象池管理: 游戏里的物体都直接 Instantiate/Destroy, 没有需要预热的池
/// </summary>
public class MyPoolManager : UnityAllScenesSingleton<MyPoolManager>
{
    public void Init()
    {
    }
}
