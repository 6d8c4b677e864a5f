public enum ScoreType
{
	/// <summary>
	/// CountDown is 0, so it is the default ScoreType.
	/// </summary>
	CountDown,
	CountUp,
	/// <summary>
	/// In win mode the score starts at its initial value and counts down, as CountDown does.
	/// </summary>
	win = CountDown
}
