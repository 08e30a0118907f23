using System;
using UnityEngine;

/// <summary>
/// Brings a piece of UI in and dismisses it by playing the UITweeners on its own object forward
/// (in) or backward (out), over the frames that follow. It starts dismissed. Each transition
/// completes once all of those tweens have stopped (with none, at its next Update) and then
/// raises OnBringInComplete or OnDismissComplete.
/// </summary>
public class ControlStateController : MonoBehaviour
{
    private enum State
    {
        Dismissed,
        BringingIn,
        BroughtIn,
        Dismissing
    }

    public event Action<ControlStateController> OnBringInComplete;
    public event Action<ControlStateController> OnDismissComplete;

    private State _state = State.Dismissed;

    /// <summary>
    /// Starts bringing in; does nothing while already in or on the way in. A dismiss under way is
    /// turned around from where its tweens are.
    /// </summary>
    public void BringIn()
    {
        if (_state == State.BroughtIn || _state == State.BringingIn)
        {
            return;
        }
        _state = State.BringingIn;
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.Play(true);
        }
    }

    /// <summary>
    /// Starts dismissing; does nothing while already out or on the way out.
    /// </summary>
    public void Dismiss()
    {
        if (_state == State.Dismissed || _state == State.Dismissing)
        {
            return;
        }
        _state = State.Dismissing;
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.Play(false);
        }
    }

    /// <summary>
    /// Puts the tweens at their end and completes the bring-in now.
    /// </summary>
    public void BringInImmediate()
    {
        JumpTweens(true);
        Complete(State.BroughtIn);
    }

    /// <summary>
    /// Puts the tweens at their start and completes the dismiss now.
    /// </summary>
    public void DismissImmediate()
    {
        JumpTweens(false);
        Complete(State.Dismissed);
    }

    /// <summary>
    /// True only once a dismiss has completed (or before any bring-in).
    /// </summary>
    public bool Dismissed()
    {
        return _state == State.Dismissed;
    }

    private void Update()
    {
        if (_state != State.BringingIn && _state != State.Dismissing)
        {
            return;
        }
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            if (tween.enabled)
            {
                return;
            }
        }
        Complete(_state == State.BringingIn ? State.BroughtIn : State.Dismissed);
    }

    private void JumpTweens(bool toEnd)
    {
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.Play(toEnd);
            tween.tweenFactor = toEnd ? 1f : 0f;
            tween.Sample(tween.tweenFactor, true);
            tween.enabled = false;
        }
    }

    private void Complete(State state)
    {
        _state = state;
        Action<ControlStateController> handler = state == State.BroughtIn ? OnBringInComplete : OnDismissComplete;
        if (handler != null)
        {
            handler(this);
        }
    }
}
