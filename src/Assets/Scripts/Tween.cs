using System.Collections;
using UnityEngine;

// Tweens run on real time, so they also play while the game is paused (Time.timeScale is 0)
public static class Tween
{
    public static IEnumerator MoveToLocalPosition(Transform target, Vector3 position, float time)
    {
        Vector3 start = target.localPosition;
        return Run(time, t => target.localPosition = Vector3.Lerp(start, position, t));
    }

    public static IEnumerator MoveToLocalPositionWithOvershoot(Transform target, Vector3 position, float overshoot, float time)
    {
        Vector3 start = target.localPosition;
        float back = 1.70158f * overshoot / 50f;
        return Run(time, t => target.localPosition = Vector3.LerpUnclamped(start, position, 1f + (back + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + back * (t - 1f) * (t - 1f)));
    }

    public static IEnumerator ColorLerp(tk2dSprite sprite, Color from, Color to, float time)
    {
        return Run(time, t => sprite.color = Color.Lerp(from, to, t));
    }

    public static IEnumerator ScaleToLocalScale(Transform target, Vector3 scale, float time)
    {
        Vector3 start = target.localScale;
        return Run(time, t => target.localScale = Vector3.Lerp(start, scale, t));
    }

    public static IEnumerator SimpleShake(Transform target, float strength, float time)
    {
        Vector3 start = target.localPosition;
        return Run(time, t => target.localPosition = start + new Vector3(Random.Range(-strength, strength), Random.Range(-strength, strength)) * (1f - t));
    }

    // Calls step with the share of the time gone, counting the frame it starts in, up to exactly 1: it ends
    // a frame before a WaitForSeconds of the same time, started in the same frame, resumes
    private static IEnumerator Run(float time, System.Action<float> step)
    {
        for (float gone = Time.unscaledDeltaTime; gone < time; gone += Time.unscaledDeltaTime)
        {
            step(gone / time);
            yield return null;
        }
        step(1f);
    }
}
