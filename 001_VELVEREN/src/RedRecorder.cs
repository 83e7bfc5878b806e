// Stand-in for the analytics service: each level event is logged instead of sent.
using AW.Protobuf;
using UnityEngine;

/// <summary>
/// 关卡统计事件
/// </summary>
public static class RedRecorder
{
    public static void LevelInfoEvent(int level, LevelStatus status, int value1, int hitRate, int value2, int headShotRate, int maxCombo, int fps, string replayRecord)
    {
        // Only logs; the replay record can be long and is printed whole after a line break.
        Debug.Log("RedRecorder.LevelInfoEvent level=" + level + " status=" + status + " " + value1 + " hitRate=" + hitRate + " " + value2
            + " headShotRate=" + headShotRate + " maxCombo=" + maxCombo + " fps=" + fps + " record:\n" + replayRecord);
    }
}
