/*
 * Enums that control tween and animation playback: the direction to play, whether to enable or
 * disable the target, and which input event starts it.
 */
namespace AnimationOrTween
{
  public enum Direction
  {
    Reverse = -1,
    Toggle = 0,
    Forward = 1
  };

  public enum DisableCondition
  {
    /// <summary>
    /// The disable conditions use the same -1 and +1 values as Direction's Reverse and Forward.
    /// </summary>
    DisableAfterReverse = -1,
    DoNotDisable = 0,
    DisableAfterForward = 1
  };

  public enum EnableCondition
  {
    DoNothing,
    EnableThenPlay
  };

  public enum Trigger
  {
    OnClick,
    OnHover,
    OnPress,
    OnHoverTrue,
    OnHoverFalse,
    OnPressTrue,
    OnPressFalse,
    OnActivate,
    OnActivateTrue,
    OnActivateFalse,
    OnDoubleClick,
    OnSelect,
    OnSelectTrue,
    OnSelectFalse
  };
}
