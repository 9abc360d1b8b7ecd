using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Delayed callbacks, run as coroutines on the owner
/// </summary>
public static class Timer
{
    public static Coroutine Schedule(float delay, Action callback, MonoBehaviour owner)
    {
        return owner.StartCoroutine(Run(new WaitForSeconds(delay), callback));
    }

    /// <summary>
    /// Delayed callback on unscaled time
    /// </summary>
    public static Coroutine ScheduleRealtime(float delay, Action callback, MonoBehaviour owner)
    {
        return owner.StartCoroutine(Run(new WaitForSecondsRealtime(delay), callback));
    }

    private static IEnumerator Run(object wait, Action callback)
    {
        yield return wait;
        if (callback != null)
        {
            callback();
        }
    }
}
