/*
 * Drives a debug settings panel. OnEnable fills the input fields, toggles and sliders either from
 * saved test data, when debug mode is on and such data exists, or from the character's saved level
 * entry. SaveSettings reads them back into the ball's scale, the character's scriptable data, the
 * AI character and the PlayerPrefs test data. All values travel as text and are parsed at save
 * time, so the fields must hold numbers by then. ActiveMenu keeps one sub-panel visible at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;
public class SettingManager : NetworkBehaviour
{

    /// <summary>
    /// The ball whose uniform scale the slider edits; the slider works in units 100 times this
    /// scale.
    /// </summary>
    [SerializeField] private GameObject ball;
    /// <summary>
    /// Preview object that shows the size chosen on the slider before it is saved.
    /// </summary>
    [SerializeField]GameObject ballAvatar;


    [SerializeField] private GameObject stick;
    [SerializeField] private GameObject moveButtons;
    [SerializeField] private GameObject curveAttackBtn;

    /// <summary>
    /// When on, the on-screen stick is shown; when off, the move buttons are shown instead.
    /// </summary>
    [SerializeField] private Toggle stickMoodToggle;
    [SerializeField] private Toggle aiToggle;
    [SerializeField] private Toggle stickForm;
    /// <summary>
    /// Mirrors PositionManager.canResetPos and is written back to it in ChangeMoveInputMood.
    /// </summary>
    [SerializeField] private Toggle resetCharctersPosition;

    
    [SerializeField] private Text ballSizeText;
    [SerializeField] private Slider ballSizeSlider;
    [SerializeField] private Character character;
    [SerializeField] private InputField basicXForce;
    [SerializeField] private InputField basicYForce;
    [SerializeField] private InputField curveXForce;
    [SerializeField] private InputField curveYForce;
    [SerializeField] private InputField speed;
    [SerializeField] private InputField jumpSpeed;
    [SerializeField] private InputField ballRang;

    [SerializeField] private InputField powerUpBulletCount;
    [SerializeField] private InputField powerUpForceX;
    [SerializeField] private InputField powerUpForceY;
    [SerializeField] private InputField weaponRangeX;
    [SerializeField] private InputField weaponRangeY;
    [SerializeField] private InputField fireRate;
    [SerializeField] private InputField resistance;
    [SerializeField] private InputField gravity;
    [SerializeField] private InputField jumpMass;
    [SerializeField] private Character aiCharacter;

    [SerializeField] private PositionManager positionManager;
    [SerializeField] private Slider aiErrorSlider;
    
    /// <summary>
    /// Panel opened by the previous ActiveMenu call, hidden when the next one opens.
    /// </summary>
    private GameObject lastPanel;
    private void OnEnable()
    {
        // Falls back to the local player's character when none is assigned in the inspector.
        if(!character)
        character = NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().GetComponent<NetworkPlayerRepresenter>().playerGameObject.GetComponent<Character>();

        // A ball scale of 0.3 shows "0.3" in the text, sets the avatar scale to 30 and sets the
        // slider to 30.
        Vector3 scale = ball.transform.localScale;
        ballSizeText.text = scale.x.ToString();

        ballAvatar.transform.localScale = scale * 100;
        ballSizeSlider.value = scale.x * 100;

        var testData = GameManager.instance.playerPrefsManager.GetTestData();
        // Level data is used unless debug mode is on and saved test data exists.
        if (!GameManager.instance.playerPrefsManager.GetDebugMode() || testData == null)
        {
            var lvl = GameManager.instance.playerPrefsManager.GetCharacterLevel(character.characterScriptableCharacterData.characterNickName);
            // If the saved level has no matching entry, the level 1 entry is used instead.
            var levelData = character.characterScriptableCharacterData.Levels.FirstOrDefault(c => c.level == lvl);
            if (levelData == null)
            {
                lvl = 1;
                levelData = character.characterScriptableCharacterData.Levels.FirstOrDefault(c => c.level == 1);
            }
            speed.text = levelData.speed.ToString();
            jumpSpeed.text = levelData.jumpSpeed.ToString();
            // Jump mass and gravity come from the character's base data, not from the level entry.
            jumpMass.text = character.characterScriptableCharacterData.jumpMass.ToString();
            basicXForce.text = levelData.basicAttackForce.x.ToString();
            basicYForce.text = levelData.basicAttackForce.y.ToString();
            curveXForce.text = levelData.curveAttackForce.x.ToString();
            curveYForce.text = levelData.curveAttackForce.y.ToString();
            powerUpForceX.text = levelData.powerUpForce.x.ToString();
            powerUpForceY.text = levelData.powerUpForce.y.ToString();
            powerUpBulletCount.text = levelData.powerUpBulletCount.ToString();
            weaponRangeX.text = levelData.range.x.ToString();
            weaponRangeY.text = levelData.range.y.ToString();
            fireRate.text = levelData.fireRate.ToString();
            resistance.text = levelData.resistance.ToString();
            gravity.text = character.characterScriptableCharacterData.gravity.ToString();
        }
        else
        {
            speed.text = testData.speed.ToString();
            jumpSpeed.text = testData.jumpSpeed.ToString();
            jumpMass.text = testData.jumpMass.ToString();
            basicXForce.text = testData.weapon.forceX.ToString();
            basicYForce.text = testData.weapon.forceY.ToString();
            curveXForce.text = testData.weapon.curveForceX.ToString();
            curveYForce.text = testData.weapon.curveForceY.ToString();
            powerUpForceX.text = testData.powerUpForceX.ToString();
            powerUpForceY.text = testData.powerUpForceY.ToString();
            powerUpBulletCount.text = testData.powerUpBulletCount.ToString();
            weaponRangeX.text = testData.weapon.rangeX.ToString();
            weaponRangeY.text = testData.weapon.rangeY.ToString();
            fireRate.text = testData.weapon.fireRate.ToString();
            resistance.text = testData.resistance.ToString();
            gravity.text = testData.gravity.ToString();
        }

        // Shows whether the AI character is currently active, so saving without touching the
        // toggle keeps that state.
        aiToggle.isOn = aiCharacter.gameObject.activeInHierarchy;
        resetCharctersPosition.isOn = positionManager.canResetPos;
        // The saved AI error defaults to 0 when nothing has been stored.
        aiErrorSlider.value = PlayerPrefs.GetFloat("DEBUG_AIERROR",0);
    }

    bool test = true;
    /// <summary>
    /// Updates only the text and the preview; the ball changes on SaveSettings. Here the text shows
    /// the slider value (30), not the ball scale (0.3) that OnEnable shows.
    /// </summary>
    public void ChangeBallSizeSlider()
    {
        float size = ballSizeSlider.value; 
        ballSizeText.text = size.ToString();
        ballAvatar.transform.localScale = new Vector3(size, size, size);
    }

    /// <summary>
    /// Weapon forces are written before ChangeCharacterData, so the InitCharacter calls at its end
    /// pick them up. ChangeCharacterData reinitializes the AI based on its active state before
    /// SetAiNyx applies the toggle. The three scriptable data assets are marked dirty last.
    /// </summary>
    public void SaveSettings()
    {
        ChangeBallSize();
        ChangeWeaponForce();
        ChangeCharacterData();
        SetAiNyx();
        SaveAI();
        SaveTestPanelData();
        aiCharacter.GetComponent<EnemyAI>().aiScriptableCharacterData.SetDirty();
        aiCharacter.GetComponent<EnemyAI>().myCharacter.characterScriptableCharacterData.SetDirty();
        character.characterScriptableCharacterData.SetDirty();
    }
    
    void SaveTestPanelData()
    {
        // Unlike the Change methods, every field is parsed here without an empty check, so an
        // empty or non-numeric field throws and the test data is not stored. Gravity, resistance
        // and bullet count must be whole numbers.
        PlayerPrefsManager.TestData testData = new PlayerPrefsManager.TestData
        {
            gravity = int.Parse(gravity.text),
            jumpMass = float.Parse(jumpMass.text),
            jumpSpeed = float.Parse(jumpSpeed.text),
            powerUpBulletCount = int.Parse(powerUpBulletCount.text),
            powerUpForceX = float.Parse(powerUpForceX.text),
            powerUpForceY = float.Parse(powerUpForceY.text),
            resistance = int.Parse(resistance.text),
            speed = float.Parse(speed.text),
            weapon = new PlayerPrefsManager.TestDataWeapon
            {
                curveForceX = float.Parse(curveXForce.text),
                curveForceY = float.Parse(curveYForce.text),
                fireRate = float.Parse(fireRate.text),
                forceX = float.Parse(basicXForce.text),
                forceY = float.Parse(basicYForce.text),
                rangeX = float.Parse(weaponRangeX.text),
                rangeY = float.Parse(weaponRangeY.text)
            }
        };
       
        // OnEnable reads this data back when debug mode is on.
        GameManager.instance.playerPrefsManager.SetTestData(testData);
        Debug.Log("TestPanelData : Saved.");
    }

    void SaveAI()
    {
        // The level comes from the current character's name, but the entry is looked up in the AI
        // character's levels; with no entry for that level there is none to set.
        int level = GameManager.instance.playerPrefsManager.GetCharacterLevel(GameManager.instance.currentCharacter.characterNickName);
        var levelData = aiCharacter.characterScriptableCharacterData.Levels.FirstOrDefault(c => c.level == level);
        if (levelData != null)
        {
            // Both error percentages take the slider value, and the cooldown takes twice that
            // value: a slider at 0.3 gives a cooldown of 0.6.
            levelData.attackErrorPercentage = aiErrorSlider.value;
            levelData.defenceErrorPercentage = aiErrorSlider.value;
            levelData.attackCooldown = aiErrorSlider.value * 2;
        }
        // Passing true includes inactive objects, so the AI is reinitialized even while it is
        // switched off.
        EnemyAI enemyAI = FindObjectOfType<EnemyAI>(true);
        if(enemyAI != null)
            enemyAI.InitAI();
    }

    void ChangeBallSize()
    {
        // A slider value of 30 gives a uniform scale of 0.3 on all three axes.
        float size = ballSizeSlider.value / 100;
        ball.transform.localScale = new Vector3(size, size, size);
    }

    /// <summary>
    /// Writes to the character's base data. An empty field leaves its value unchanged, and each
    /// force needs both axes filled before it is replaced.
    /// </summary>
    void ChangeWeaponForce()
    {
        if (!string.IsNullOrEmpty(fireRate.text))
        {
            character.characterScriptableCharacterData.fireRate = float.Parse(fireRate.text);
        }

        if (!string.IsNullOrEmpty(basicXForce.text) && !string.IsNullOrEmpty(basicYForce.text))
        {
            character.characterScriptableCharacterData.basicAttackForce = new Vector2(float.Parse(basicXForce.text), float.Parse(basicYForce.text));
        }
       
        if (!string.IsNullOrEmpty(curveXForce.text) && !string.IsNullOrEmpty(curveYForce.text))
        {
            character.characterScriptableCharacterData.curveAttackForce = new Vector2(float.Parse(curveXForce.text), float.Parse(curveYForce.text));
        }
    }
    /// <summary>
    /// Reads both toggles on any call, so the reset-position flag and the stick mode are applied
    /// together.
    /// </summary>
    public void ChangeMoveInputMood()
    {
        positionManager.canResetPos = resetCharctersPosition.isOn;
        stick.SetActive(stickMoodToggle.isOn);
        moveButtons.SetActive(!stickMoodToggle.isOn);
    }

    /// <summary>
    /// Each non-empty field overwrites the matching value in the character's data; empty fields
    /// keep the current one.
    /// </summary>
    public void ChangeCharacterData()
    {
        if (!string.IsNullOrEmpty(speed.text))
        { 
            character.characterScriptableCharacterData.speed = float.Parse(speed.text);
        }
        if (!string.IsNullOrEmpty(jumpSpeed.text))
        { 
            character.characterScriptableCharacterData.jumpSpeed = float.Parse(jumpSpeed.text);
        }
       
        if (!string.IsNullOrEmpty(powerUpBulletCount.text))
        { 
            character.characterScriptableCharacterData.powerUpBulletCount = int.Parse(powerUpBulletCount.text);
        }
        // Only the X field is checked, so Y must also hold a number whenever X is filled.
        if (!string.IsNullOrEmpty(powerUpForceX.text))
        { 
            character.characterScriptableCharacterData.powerUpForce = new Vector2(float.Parse(powerUpForceX.text), float.Parse(powerUpForceY.text));
        }
        if (!string.IsNullOrEmpty(weaponRangeX.text))
        { 
            // Range is written one axis at a time, so filling only X keeps the existing Y.
            character.characterScriptableCharacterData.range.x = float.Parse(weaponRangeX.text);
        }
        if (!string.IsNullOrEmpty(weaponRangeY.text))
        { 
            character.characterScriptableCharacterData.range.y = float.Parse(weaponRangeY.text);
        }
        if (!string.IsNullOrEmpty(resistance.text))
        {
            character.characterScriptableCharacterData.resistance = int.Parse(resistance.text);
 
        }
        if (!string.IsNullOrEmpty(gravity.text))
        {
            character.characterScriptableCharacterData.gravity = int.Parse(gravity.text);
        }
        if (!string.IsNullOrEmpty(jumpMass.text))
        {
            character.characterScriptableCharacterData.jumpMass = float.Parse(jumpMass.text);
        }

        
        // Reinitializes the characters so they use the values just written; the AI character is
        // reinitialized only while it is active.
        character.InitCharacter();
        if (aiCharacter.gameObject.activeInHierarchy)
            aiCharacter.InitCharacter();
    }

    void SetAiNyx()
    {
        Debug.Log("Character " + character);
        // The AI character's active state follows the AI toggle.
        aiCharacter.gameObject.SetActive(aiToggle.isOn);

    }

    /// <summary>
    /// Mode E gets ten values (0 to 9), N gets six (0 to 5) and H gets two (1 and 8). Any other
    /// string leaves the list as it is.
    /// </summary>
    public void ChangeDefuclty(string mode)
    {
        switch (mode)
        {
            case "E":
            aiCharacter.GetComponent<EnemyAI>().defuclty = new List<int>() {0, 1, 2, 3, 4, 5, 6, 7, 8, 9};
                break;
            case "N":
                aiCharacter.GetComponent<EnemyAI>().defuclty = new List<int>() { 0, 1, 2, 3, 4, 5 };
                break;
            case "H":
                aiCharacter.GetComponent<EnemyAI>().defuclty = new List<int>() { 1, 8};
                break;
        }
    }
    public void ActiveMenu(GameObject currentMenu)
    {
        // Hiding the previous panel first keeps a single panel open. Passing the same panel twice
        // leaves it visible.
        if (lastPanel != null)
        {
            lastPanel.SetActive(false);
        }
        currentMenu.SetActive(true);
        lastPanel = currentMenu;
    }

}
