/// <summary>
/// Names the sorting layers used for rendering order as static string constants. In the file they
/// run from the distant background through units, props, smoke and bullets to the foreground and
/// UI, and each field's note says which objects the layer holds. The strings must match layer names
/// set up in the Unity project.
/// </summary>
public class SortingLayers
{
    public static string BackgroundDistant = "BackgroundDistant";//远景
    public static string Background = "Background";//背景
    public static string WindowEnemies = "WindowEnemies";//窗外移动的敌人
    public static string UnitBackSmoke = "UnitBackSmoke";//在角色后的烟雾
    public static string UnitBackStaticProps = "UnitBackStaticProps";//在角色后不动的道具
    public static string UnitBackMovingProps = "UnitBackMovingProps";//在角色后动的道具
    public static string Unit = "Unit";//角色
    public static string FrontRoute6 = "FrontRoute6";//火光动画
    public static string UnitFrontMovingProps = "UnitFrontMovingProps";//在角色前的移动道具
    public static string UnitFrontStaticPropsBehindBullets = "UnitFrontStaticPropsBehindBullets";//在角色前不动的道具 在子弹后
    public static string Bullets = "Bullets";//子弹
    public static string UnitFrontStaticProps = "UnitFrontStaticProps";//在角色前不动的道具
    public static string UnitFrontSmoke = "UnitFrontSmoke";//在角色前的烟雾
    public static string Foreground = "Foreground";//前景
    public static string ForegroundClose = "ForegroundClose";//前景近处
    public static string UI = "UI";//UI
}
