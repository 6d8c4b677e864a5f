/*
 * Abstract base for a networked character. Start gathers sibling components, loads the power-up
 * weapon and hooks the shield item. InitCharacter then applies movement, gravity, resistance and
 * weapon values, taken from test data if present and otherwise from the character's scriptable
 * data, and sets the Spine skin for players. Power-up mode swaps to a child weapon and fires it on
 * each fire-rate interval while bullets remain, then swaps back. Score events reset animation
 * flags or disable the object; stop, freeze and shield toggle physics simulation or a protective
 * child object.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.Events;

public abstract class Character : NetworkBehaviour, IAttackable
{
    public IMoveable movement;
    public CharacterControl _charControl;

    [HideInInspector] public CharacterAnimController charAnimController;

    [HideInInspector] public Rigidbody2D rigidBody2d;

    [HideInInspector] public CollideSensor groundCollideSensor;

    [HideInInspector] public CollideSensor sideCollideSensor;

    [HideInInspector] public Weapon equippedWeapon;
    [HideInInspector] public Weapon defaultWeapon;

    [HideInInspector] public bool grounded;
    [HideInInspector] public bool allowFreezOnAir = true;
    [HideInInspector] public bool isPowerUp;
    [HideInInspector] public bool isAI;
    [HideInInspector] public string skinName;

    [HideInInspector] public Weapon powerUpWeapon;
    [HideInInspector] public NetworkPlayer networkPlayer;

    //Parameters
    private bool _stunValue;

    [HideInInspector] public float attackAxis;

    private bool _hasShield;

    public int characterRage;
    public CreatCharacterScriptableObject characterScriptableCharacterData;
    private SkeletonMecanim _playerSkeleton;
    private InputController _inputController;

    /// <summary>
    /// AI characters keep stun in a local field and others in the network player's variable, so a
    /// non-AI character needs networkPlayer (set in Start) before this is read.
    /// </summary>
    public bool Stun
    {
        get
        {
            if (isAI)
                return _stunValue;
            return networkPlayer.stun.Value;
        }
        protected set
        {
            if (!isAI)
                networkPlayer.stun.Value = value;
            else
                _stunValue = value;
        }
    }
    /// <summary>
    /// BasicCharacter divides hit force by 100 and multiplies by this, so it acts as a percentage.
    /// </summary>
    protected int Resistance { get; set; }
    public float Skill { get; set; }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so EndOfTime deactivating the object
    /// also unsubscribes it.
    /// </summary>
    private void OnEnable()
    {
        ScoreManager.OnEndOfTime.AddListener(EndOfTime);
        ScoreManager.OnGoal.AddListener(OnGoal);
        ScoreManager.OnBallCollision.AddListener(OnBallCollision);
    }



    private void OnDisable()
    {
        ScoreManager.OnEndOfTime.RemoveListener(EndOfTime);
        ScoreManager.OnGoal.RemoveListener(OnGoal);
        ScoreManager.OnBallCollision.RemoveListener(OnBallCollision);
    }

    /// <summary>
    /// Side 1 logs one message and any other value the other; either way the attack and jump
    /// animation flags are cleared.
    /// </summary>
    public void OnBallCollision(int side)
    {
        if (side != 1)
            Debug.Log("BEN CARPTIM!");
        else
            Debug.Log("DUSMAN CARPTI!");

        charAnimController.ResetAllAnimationParameters();
    }

    public void OnGoal(int side)
    {
    }

    public void EndOfTime()
    {
        gameObject.SetActive(false);
    }
    
    protected virtual void Start()
    {
        networkPlayer = GetComponent<NetworkPlayer>();

        // A character counts as AI exactly when it carries an EnemyAI component.
        isAI = GetComponent<EnemyAI>() != null;

        _playerSkeleton = GetComponent<SkeletonMecanim>();
        _inputController = GetComponent<InputController>();

        rigidBody2d = GetComponent<Rigidbody2D>();
        movement = GetComponent<IMoveable>();
        _charControl = GetComponent<CharacterControl>();

        charAnimController = GetComponent<CharacterAnimController>();

        // The power-up weapon starts loaded from the character's data, as its refill reloads it.
        powerUpWeapon.BulletCount = characterScriptableCharacterData.powerUpBulletCount;
        powerUpWeapon.MagazineCount = characterScriptableCharacterData.magazineCount;

        // The player's shield item raises and drops the shield.
        if (!isAI && ItemController.instance != null)
        {
            ItemController.instance.onShieldItem += StartShield;
            ItemController.instance.compeleteShieldItem += EndShield;
        }
    }

    public void InitCharacter()
    {
        // The level is looked up by the current character's nick name; its update data is used
        // only for a ranged weapon's force.
        int level = GameManager.instance.playerPrefsManager.GetCharacterLevel(GameManager.instance.currentCharacter.characterNickName);
        Debug.Log("Current character nick name is" + GameManager.instance.currentCharacter);
        
        CreatCharacterUpdateData updateData = GameManager.instance.currentCharacter.GetLevel(level);
        Debug.Log( "CHARACTER LEVEL = " + level);

        // When test data exists it overrides every value the scriptable data would otherwise set.
        PlayerPrefsManager.TestData data = GameManager.instance.playerPrefsManager.GetTestData();
        if (data != null)
        {
            movement.JumpForce = data.jumpSpeed;
            movement.JumpMass = data.jumpMass;
            movement.Speed = data.speed;
            Resistance = data.resistance;
            rigidBody2d.gravityScale = data.gravity;
            equippedWeapon.Range = new Vector2(data.weapon.rangeX, data.weapon.rangeY);
            equippedWeapon.FireRate = data.weapon.fireRate;
            equippedWeapon.Force = new Vector2(data.weapon.forceX, data.weapon.forceY);
            equippedWeapon.CurveForce = new Vector2(data.weapon.curveForceX, data.weapon.curveForceY);
            Debug.Log("TestPanelData : loaded.");
        }
        else
        {
            movement.JumpForce = characterScriptableCharacterData.jumpSpeed;
            movement.JumpMass = characterScriptableCharacterData.jumpMass;
            movement.Speed = characterScriptableCharacterData.speed;
            Resistance = characterScriptableCharacterData.resistance;
            rigidBody2d.gravityScale = characterScriptableCharacterData.gravity;
            equippedWeapon.Range = characterScriptableCharacterData.range;
            equippedWeapon.FireRate = characterScriptableCharacterData.fireRate;
            equippedWeapon.Force = characterScriptableCharacterData.basicAttackForce;
            equippedWeapon.CurveForce = characterScriptableCharacterData.curveAttackForce;
            Debug.Log("TestPanelData : Default data loaded.");
        }
        
        // A weapon with a Range component takes the level's powerUpForce, replacing the force set
        // just above.
        if (equippedWeapon.GetComponent<Range>())
        {
            equippedWeapon.Force = updateData.powerUpForce;
        }

        // AI characters keep their skeleton unchanged; only players get a skin applied.
        if (isAI) return;

        // A non-empty skinName takes priority over the scriptable data's default skin.
        if (skinName != "")
        {
            _playerSkeleton.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
            _playerSkeleton.initialSkinName = skinName;
            _playerSkeleton.skeleton.SetSkin(skinName);

            StartCoroutine(initWaiter());
            return;
        }

        _playerSkeleton.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
        _playerSkeleton.initialSkinName = characterScriptableCharacterData.skinName;
        _playerSkeleton.skeleton.SetSkin(characterScriptableCharacterData.skinName);
        StartCoroutine(initWaiter());
    }

    IEnumerator initWaiter()
    {
        // Initialize runs one frame later, after the data asset and skin have been assigned.
        yield return null;
        _playerSkeleton.Initialize(true);
    }

    public virtual void Hit(Vector2 force, bool groundImpact = false)
    {
    }

    public void StartPowerUp()
    {
        ActivePowerUpGun(1);
        equippedWeapon.Attack(Weapon.AttackType.BasicAttack);
        StartCoroutine(PowerUpWaiter());
    }

    private IEnumerator PowerUpWaiter()
    {
        // Only the owner runs the firing loop; on other clients the coroutine ends at once.
        if (IsOwner)
        {
            isPowerUp = true;

            yield return new WaitForSeconds(equippedWeapon.FireRate);

            // The loop stops when isPowerUp was cleared elsewhere or UseBullet returns false;
            // otherwise it fires and starts a fresh waiter, giving one shot per FireRate seconds.
            if (!isPowerUp || !powerUpWeapon.UseBullet())
            {
                charAnimController.PowerUpState(0);
                charAnimController.EndPowerUp(true);
                isPowerUp = false;
                // Index 2 returns to the second-to-last child's weapon.
                ActivePowerUpGun(2);
                GameManager.instance.isPowerUp = false;
            }
            else
            {
                equippedWeapon.Attack(Weapon.AttackType.BasicAttack);
                StartCoroutine(PowerUpWaiter());
            }
        }
    }

    private void ActivePowerUpGun(int gunindex)
    {
        equippedWeapon.gameObject.SetActive(false);
        // The index counts from the end of the child list: with 5 children, 1 picks child 4 and 2
        // picks child 3. InitCharacter reruns so the newly active weapon receives its stats.
        equippedWeapon = transform.GetChild(transform.childCount - gunindex).GetComponent<Weapon>();
        equippedWeapon.gameObject.SetActive(true);
        InitCharacter();
    }

    public void SetStopState(float time)
    {
        // A shield or an ongoing stun blocks a new stop, so repeated calls while stunned are
        // ignored.
        if (_hasShield) return;
        if (Stun) return;
        StartCoroutine(StopState(time));
        Stun = true;
    }

    public void StartShield()
    {
        // Child 0 is the shield object.
        transform.GetChild(0).gameObject.SetActive(true);
        _hasShield = true;
    }

    public void EndShield()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        _hasShield = false;
    }

    private IEnumerator StopState(float time)
    {
        // Disabling simulation holds the body in place for the given time; stun is then cleared.
        rigidBody2d.simulated = false;
        yield return new WaitForSeconds(time);
        rigidBody2d.simulated = true;
        Stun = false;
    }

    public void Freeze()
    {
        // One freeze per airborne period: CharacterAnimController sets allowFreezOnAir back to
        // true on landing.
        if (!allowFreezOnAir) return;
        StartCoroutine(FreezCycle(0.2f));
        allowFreezOnAir = false;
    }
    
    private IEnumerator FreezCycle(float time)
    {
        rigidBody2d.simulated = false;
        yield return new WaitForSeconds(time);
        rigidBody2d.simulated = true;
    }
}
