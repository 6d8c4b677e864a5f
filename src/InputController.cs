/*
 * Turns move and jump commands into calls on the Character's control component and its animation
 * controller, and keeps the last horizontal and jump input in public fields. Move and Jump are
 * ignored while the game is paused.
 */
using Unity.Netcode;
using UnityEngine;

public enum PushState
{
	LeftPush,
	RightPush,
	SideJump,
}

public class InputController : MonoBehaviour, IInputController
{
	Character _character;
	[HideInInspector] public float HorizontalInput;
	[HideInInspector] public bool JumpInput;

	void Awake()
	{
		_character = GetComponent<Character>();
	}

	public void Jump()
	{
		if (GameManager.instance.pause) return;

		_character._charControl.ClientJumpInput();
		JumpInput = true;

		if (!_character.isPowerUp)
		{
			_character.charAnimController.Jump();
			return;
		}
		_character.charAnimController.PowerUpState(2);
	}

	public void Move(float direction)
	{
		if (GameManager.instance.pause) return;

		// Any direction that is not positive, zero included, becomes -1, so stopping must go
		// through StopMove.
		int dir = direction > 0 ? 1 : -1;
		HorizontalInput = dir;

		_character._charControl.ClientMoveInput(dir);

		if (!_character.isPowerUp)
		{
			_character.charAnimController.Turn(Turn(dir));
			return;
		}
		_character.charAnimController.PowerUpState(3);
	}

	bool Turn(float direction)
	{
		// True when the requested direction differs in sign from the character's x scale, meaning
		// the character must turn around.
		return (int)Mathf.Sign(direction) != (int)Mathf.Sign(_character.transform.localScale.x);
	}

	public void StopMove()
	{
		// Also stops the local player's networked Character, which may be a different object from
		// the one on this GameObject.
		NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().GetComponent<NetworkPlayerRepresenter>().playerGameObject.GetComponent<Character>()._charControl.ClientMoveInput(0);
		_character._charControl.ClientMoveInput(0);
		HorizontalInput = 0;
	}
}
