namespace AnimationOrTween
{
	/// <summary>
	/// Enum used to specify whether the animation should play forward, backwards or in a toggle-like way.
	/// </summary>

	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }

	/// <summary>
	/// Whether the animation should be disabled, enabled, or left as it is when the animation finishes.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// Values line up with Direction, so a finished direction can be compared directly.
		/// </summary>
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}

	/// <summary>
	/// What we should do with an object if it's disabled when the animation starts playing.
	/// </summary>
	
	public enum EnableCondition
	{
		/// <summary>
		/// Tells a tween whether to activate a disabled object before playing it.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
