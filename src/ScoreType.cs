public enum ScoreType
{
	/// <summary>
	/// CountDown is 0, so it is the default ScoreType.
	/// </summary>
	CountDown,
	CountUp
}
