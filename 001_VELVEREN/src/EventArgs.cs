/// <summary>
/// 界面按钮事件参数
/// </summary>
public class ButtonEventArgs : System.EventArgs
{
}

/// <summary>
/// 幸存者受击/胜利事件参数
/// </summary>
public class PlayerEventArgs : System.EventArgs
{
    public float HpPercent;
}
