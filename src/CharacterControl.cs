using UnityEngine;

public class CharacterControl : MonoBehaviour
{
    private Character _character;

    // Parameters
    private float _speed = 18.0f;
    /// <summary>
    /// Defaults only; SetSpeed, SetJumpForce and SetJumpMass replace them.
    /// </summary>
    private float _jumpForce = 30.0f;
    private float _jumpMass = 0.3f;

    // Disarizdan alınan degerler
    private float inputX, inputY;
    private float inJumpStateMovementFactor = 1f;
    private int _jumpCounter;
    private Coroutine _jumpWaiter;

    public delegate void OnJumpStatusChangedEventHandler(bool canJump);

    public event OnJumpStatusChangedEventHandler OnJumpStatusChanged;

    private float oldHorizontal;
    private float oldVertical;
    private float oldMoveInput;
    private float oldJumpInput;
    private Vector3 oldRotationInput = Vector3.zero;
    private PlayerState oldPlayerState;

    // Animasyon degerleri
    private Animator _animator;


    public void SetSpeed(float value)
    {
        _speed = value;
    }

    public void SetJumpForce(float value)
    {
        _jumpForce = value;
    }

    public void SetJumpMass(float value)
    {
        _jumpMass = value;
    }

    private void Awake()
    {
        _character = GetComponent<Character>();
        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Only the test scene makes the body dynamic with gravity scale 7.
    /// </summary>
    private void ControlRigidbody(ulong id, string sceneName, UnityEngine.SceneManagement.LoadSceneMode loadMode)

    {
        if (_character.rigidBody2d != null && sceneName == "TestGameScene")
        {
            _character.rigidBody2d.bodyType = RigidbodyType2D.Dynamic;
            _character.rigidBody2d.gravityScale = 7f;
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public void ClientMoveInput(float input)
    {
        
        // Havadaysa hareket açısını sınırla
        if (_character.grounded) inJumpStateMovementFactor = 1f;
        
        // Input 1 at speed 18 gives 18 on the ground and 14.4 after a jump.
        float velocityX = input * _speed * inJumpStateMovementFactor;
        
        Vector3 eulerAngles = transform.eulerAngles;

        // Zero input keeps the facing; positive turns to yaw 0, negative to 180.
        if (Mathf.Abs(velocityX) > 0f)
        {
            eulerAngles =
                new Vector3(_character.transform.eulerAngles.x, velocityX > 0 ? 0f : 180f, _character.transform.eulerAngles.z);
        }

        _character.rigidBody2d.velocity = new Vector2(velocityX, _character.rigidBody2d.velocity.y);
        transform.eulerAngles = eulerAngles;
    }

    /// <summary>
    /// Counter 0 on the ground, 1 after the first jump, 2 after the second; at 2 in the air further
    /// jumps are refused. Falling off a ledge leaves it 0, so two air jumps remain.
    /// </summary>
    public void ClientJumpInput()
    {

        if (_character.grounded)
        {
            _jumpCounter = 0;
        }

        //Jump 2'yi yaptıysa hem climb closed et hem de jump 1 yaptıysa
        if (!_character.grounded && _jumpCounter == 1)
            OnJumpStatusChanged?.Invoke(false);

        //2den fazla jump yapamasın
        if (!_character.grounded && _jumpCounter >= 2)
            return;
        
        JumpAction();
        _jumpCounter += 1;
        // The player's jumps in this match, for the jump mission.
        if (!_character.isAI) GameManager.instance._jumpCounterInOnGame++;
        // One extra-gravity loop at a time: a double jump's loop replaces the first jump's.
        if (_jumpWaiter != null) StopCoroutine(_jumpWaiter);
        _jumpWaiter = StartCoroutine(jumpWaiter());
    }


    private void JumpAction()
    {
        inJumpStateMovementFactor = 0.8f;
        _character.grounded = false;
        // The sensor still touches the ground at takeoff, so it is muted for 0.2 seconds lest
        // grounded be set back at once.
        _character.groundCollideSensor.Disable(0.2f);
        _character.rigidBody2d.velocity = new Vector2(_character.rigidBody2d.velocity.x, _jumpForce);
    }

    private System.Collections.IEnumerator jumpWaiter()
    {
        WaitForEndOfFrame Waiter = new WaitForEndOfFrame();
        //player yerdeyken bu dongu calismicak
        while (!_character.grounded)
        {
            // Mathf.Sign of 0 is 1, so only real falling gets the extra pull. The pull is per
            // frame: at 60 frames, 0.3 adds 18 per second.
            if (Mathf.Sign(_character.rigidBody2d.velocity.y) < 0)
                _character.rigidBody2d.velocity = new Vector2(_character.rigidBody2d.velocity.x,
                    _character.rigidBody2d.velocity.y - _jumpMass);
            yield return Waiter;
        }
        // Landed: the next jumps count afresh, also those after leaving the ground without a jump.
        _jumpCounter = 0;
    }
}
