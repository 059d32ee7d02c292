namespace AnimationOrTween
{
/// <summary>
/// What will trigger the animation.
/// </summary>

public enum Trigger
{
	/// <summary>
	/// Each value names a UI event that can start the animation.
	/// </summary>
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
	OnSelectFalse,
}
}
