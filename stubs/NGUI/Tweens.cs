// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation) and SpringPanel: they move over unscaled time, like NGUI's defaults.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0f;
        OnUpdate(0f);
    }

    public void PlayForward()
    {
        enabled = true;
    }

    /// <summary>Runs while enabled, from 0 at the start to 1 at the end; past duration it applies the end and disables itself.</summary>
    protected void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float factor = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
        OnUpdate(factor);
        if (factor >= 1f)
            enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    const float strength = 10f;

    /// <summary>Springs localPosition toward target; within 0.1 it snaps there and disables itself.</summary>
    void Update()
    {
        Vector3 after = Vector3.Lerp(transform.localPosition, target, 1f - MathF.Exp(-strength * Time.unscaledDeltaTime));
        if (Vector3.Distance(after, target) < 0.1f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
    }
}
