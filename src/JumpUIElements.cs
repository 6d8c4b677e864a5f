/*
 * Dims or restores the alpha of a jump button image. In the tutorial scene, the first Update
 * subscribes to the tutorial movement's jump status, and changes are allowed at once. In other
 * scenes the alpha stays untouched until the score manager's start-of-time event fires, and no
 * jump status is hooked here, so only outside callers of the public methods change it.
 */
#region UnityEngine
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#endregion UnityEngine
public class JumpUIElements : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private Image sample;
    [SerializeField, Range(0.1f, 0.75f)] private float desiredOpacity = 0.5f;
    #endregion Serialized Fields

    #region Private Fields
    private bool playerEventHooked;
    private bool canShowButtons;
    private CharacterControl player;
    private ToturialMovement toturialPlayer;
    /// <summary>
    /// Full alpha for the active state, and the top of desiredOpacity's inspector range, so the
    /// dimmed state never exceeds it.
    /// </summary>
    private const float originalOpacity = 0.75f;
    #endregion Private Fields

    #region Unity Methods
    void Start()
    {
        if (SceneManager.GetActiveScene().name != "GamePlayTutorial")
        {
            ScoreManager.OnStartOfTime.AddListener(() => canShowButtons = true);
        }
        else
        {
            canShowButtons = true;
        }
    }
    void Update()
    {
        // The hook runs once from the first Update. The flag is set in every scene, so the scene
        // check does not repeat.
        if (!playerEventHooked)
        {
            if (SceneManager.GetActiveScene().name == "GamePlayTutorial")
            {
                toturialPlayer = GameplayToturialManger.instance.playerInputController.GetComponent<ToturialMovement>();
                toturialPlayer.OnJumpStatusChanged += OnJumpStatusChanged;
            }
            playerEventHooked = true;
        }
    }
    #endregion Unity Methods

    #region Misc Methods
    private void OnJumpStatusChanged(bool canJump)
    {
        if (canJump)
            ActivateButton();
        else
            DeactivateButton();
    }
    #endregion Misc Methods

    #region Public Methods
    public void ActivateButton()
    {
        if (!canShowButtons)
            return;

        // Color is a struct, so it is copied, given the new alpha and assigned back, keeping the
        // RGB values.
        Color color = sample.color;
        color.a = originalOpacity;
        sample.color = color;
    }
    public void DeactivateButton()
    {
        if (!canShowButtons)
            return;

        Color color = sample.color;
        color.a = desiredOpacity;
        sample.color = color;
    }
    #endregion Public Methods
}
