/// <summary>
/// Chest states Null, Lock, ReadyToOpen and Taken; Null is value 0, so it is the default.
/// </summary>
public enum ChestState
{
	Null,
	Lock,
	ReadyToOpen,
	Taken
}
