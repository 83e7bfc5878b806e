/*
 * Runs an action once after a delay, when the returned enumerator is started as a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace OBTETIA.Util
{
    /// <summary>
    /// 延时调用: StartCoroutine(DelayToInvoke.DelayToInvokeDo(action, seconds))
    /// </summary>
    public static class DelayToInvoke
    {
        public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
        {
            // WaitForSeconds uses scaled time, so the wait stretches while Time.timeScale is
            // lowered.
            yield return new WaitForSeconds(delaySeconds);
            action();
        }
    }
}
