using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Events that can trigger an animation or tween.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Trigger values may be saved as integers in scenes, so adding members in the middle
		/// shifts the stored ones.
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

	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The signed values give the playing direction, so -1 and 1 can serve as a multiplier.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do if the animation has already played up to the specified point.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What to do with the target after the animation completes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign matches Direction: disabling follows a finish in that direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
