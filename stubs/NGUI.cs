// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, TweenScale): while enabled,
// a factor moves toward 1 (forward) or 0 (reverse) over duration seconds of unscaled time and sets
// the local value between from and to; the tween disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    bool forward = true;

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void Play(bool forward = true)
    {
        this.forward = forward;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = 0;
        Sample(factor);
    }

    void Update()
    {
        factor = Mathf.Clamp(factor + (forward ? 1 : -1) * Time.unscaledDeltaTime / duration, 0, 1);
        Sample(factor);
        if (factor == (forward ? 1 : 0)) enabled = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localEulerAngles = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}
