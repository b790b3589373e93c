/*
 * Passes one temporary light to the lighting manager on start, either at once or after TimeDelay
 * seconds through a coroutine, along with the amount, duration and scene flag.
 */
using System.Collections;
using WELRENIX.Main;
using UnityEngine;

/// <summary>
/// Adds a temporary light, optionally after a delay
/// </summary>
public class TemporaryLighting : WelrenixBase
{
    public int LightValue = 10;
    public float LightDuration = 2;
    public float TimeDelay;
    public bool CurrentSceneOnly = true;

    protected override void DoStart()
    {
        base.DoStart();

        // A zero or negative delay adds the light in the same frame.
        if (TimeDelay > 0)
        {
            StartCoroutine(DelayRoutine());
        }
        else
        {
            LightingManager.Instance.AddTemporaryLight(LightValue, LightDuration, CurrentSceneOnly);
        }
    }

    private IEnumerator DelayRoutine()
    {
        yield return new WaitForSeconds(TimeDelay);
        LightingManager.Instance.AddTemporaryLight(LightValue, LightDuration, CurrentSceneOnly);
    }
}
