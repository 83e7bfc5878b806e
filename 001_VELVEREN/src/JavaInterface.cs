// Stand-in for the Android Java bridge (the phone is not rebuilt): off a phone the device is the engine stand-in,
// so each Java method is answered from this machine (GetUUID: SystemInfo.deviceUniqueIdentifier).
using UnityEngine;

/// <summary>
/// 调用 Java 方法的参数: 方法名
/// </summary>
public class JavaDataBase
{
    public JavaClassName MethodName;

    public JavaDataBase(JavaClassName methodName)
    {
        MethodName = methodName;
    }
}

/// <summary>
/// 与手机 (Java 端) 的接口
/// </summary>
public static class JavaInterface
{
    public static string CallJavaMethed(JavaDataBase data)
    {
        switch (data.MethodName)
        {
            case JavaClassName.GetUUID:
                return SystemInfo.deviceUniqueIdentifier;
            default:
                return string.Empty;
        }
    }
}
