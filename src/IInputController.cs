/// <summary>
/// Input contract: move by a float direction, stop moving, and jump.
/// </summary>
public interface IInputController
{
	void Move(float direction);
	void StopMove();
	void Jump();
}
