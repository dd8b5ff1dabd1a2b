namespace AnimationOrTween
{
	// The enable condition modes allow you to either do nothing, or enable the object and/or play the tween as soon as the object becomes enabled.
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}

	// The disable conditions modes allow you to either do nothing, or disable the object after playing forward or in reverse.
	public enum DisableCondition
	{
		/// <summary>
		/// Signs line up with Direction: -1 is reverse, 1 forward, 0 neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	// Direction: Reverse or Forward -- best used with Tween.Direction field
	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// Toggle takes the neutral sign, 0.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}
}
