/*
 * Fills the matchmaking panel with the player's active skin picture and stored name, and hands
 * over to the network layer to start play.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Events;

public class SearchingPanel : MonoBehaviour
{
    public TMP_Text playerNameBox;
    public Image playerAvatar;
    public Image[] avatarBase;
    [SerializeField] private Sprite[] avatars;
    private int _counter;
    [SerializeField] private UnityEvent _event;
    [SerializeField] private CreatCharacterScriptableObject[] characters;
    private CharacterSkinViewModel playerDetails;


    private void Awake()
    {
    }

    private void OnEnable()
    {
        // The first skin whose key equals the stored active skin supplies the avatar; if no skin
        // matches, the previous sprite stays.
        foreach (var item in GameManager.instance.currentCharacter.skins)
        {
            if (item.skinKey == GameManager.instance.playerPrefsManager.GetActiveSkin(GameManager.instance.currentCharacter.characterNickName))
            {
                playerAvatar.sprite = item.skinImage;
                break;
            }
        }
        // The stored player name replaces the box text, with "Angel" used when no name is stored.
        if (playerNameBox.text != null)
        {
            playerNameBox.text = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, "Angel");
        }
    }

    public void StartGamePlay()
    {
        // The search ends in a bot game: hosting starts and the match scene loads.
        NetworkCanvasManager.Instance.CheckPlayerReadyUp(true);
    }
}
