// Stand-in for NGUI 2.x's IgnoreTimeScale and tweens (UITweener, TweenPosition, TweenAlpha): a
// tween runs in real time over the frames the engine drives, then disables itself and sends
// callWhenFinished to its eventReceiver.
using UnityEngine;

/// <summary>Base of scripts that animate in real time, so they go on while the game is paused.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
    float lastRealTime = -1f;

    void OnEnable()
    {
        lastRealTime = Time.realtimeSinceStartup;
    }

    /// <summary>The real seconds since the previous call (or since the script was enabled).</summary>
    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        float delta = lastRealTime < 0f ? 0f : Mathf.Max(0f, now - lastRealTime);
        lastRealTime = now;
        return delta;
    }
}

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut
    }

    public Method method = Method.Linear;
    public float duration = 1f;
    public int tweenGroup;

    /// <summary>Receives callWhenFinished (by SendMessage) when the tween ends.</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    float factor;
    float sign = 1f;

    /// <summary>How far the tween has run, from 0 (start) to 1 (end).</summary>
    public float tweenFactor
    {
        get { return factor; }
        set { factor = Mathf.Clamp01(value); }
    }

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        factor += (duration > 0f ? delta / duration : 1f) * sign;
        bool finished = sign > 0f ? factor >= 1f : factor <= 0f;
        factor = Mathf.Clamp01(factor);
        Sample(factor, finished);
        if (!finished)
            return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Applies the tween at the given point, eased by its method.</summary>
    public void Sample(float at, bool isFinished)
    {
        float eased = at;
        if (method == Method.EaseIn)
            eased = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - at));
        else if (method == Method.EaseOut)
            eased = Mathf.Sin(0.5f * Mathf.PI * at);
        OnUpdate(eased, isFinished);
    }

    /// <summary>Runs the tween from where it is, towards its end (forward) or its start.</summary>
    public void Play(bool forward)
    {
        sign = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Puts the tween back at the start of its current direction, without running it.</summary>
    public void Reset()
    {
        factor = sign < 0f ? 1f : 0f;
        Sample(factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Starts a forward tween of type T on go over duration seconds, adding it if missing.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.sign = 1f;
        tween.factor = 0f;
        tween.enabled = true;
        return tween;
    }
}

/// <summary>Moves its object's localPosition from "from" to "to".</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }

    /// <summary>Moves go from where it is to pos over duration seconds.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

/// <summary>Fades the alpha of its object's widget (or panel) from "from" to "to".</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float alpha = Mathf.Lerp(from, to, factor);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, alpha);
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
            panel.alpha = alpha;
    }
}
