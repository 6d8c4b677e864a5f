/*
 * Hides the search panel and shows the beginner object once the multiplayer controller reports the
 * lobby ready. The listener is added in Start and removed in OnDisable, so it is not added again
 * after a later enable.
 */
using UnityEngine;
using Nakama;


public class GameUIHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject _beginner;
    [SerializeField]
    private GameObject searchPanel;

    private void BeginGame(IMatch match)
    {
        searchPanel.SetActive(false);
        _beginner.SetActive(true);
    }

    private void Start()
    {
        MultiplayerController.Singleton.onLobbyReady.AddListener(BeginGame);
    }
    private void OnDisable()
    {
        MultiplayerController.Singleton.onLobbyReady.RemoveListener(BeginGame);

    }


}
