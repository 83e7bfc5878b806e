/*
 * Passes each message unchanged to Unity's Debug.Log, LogWarning or LogError at the matching
 * level.
 */
using UnityEngine;

namespace OBTETIA.Util
{
    /// <summary>
    /// 日志输出（UnityEngine.Debug 的包装）
    /// </summary>
    public static class OBTETIA_Debug
    {
        public static void Log(object msg)
        {
            Debug.Log(msg);
        }

        public static void LogWarning(object msg)
        {
            Debug.LogWarning(msg);
        }

        public static void LogError(object msg)
        {
            Debug.LogError(msg);
        }
    }
}
