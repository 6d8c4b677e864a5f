/*
 * When the lobby is ready it picks a map index from 0 to mapCount − 1 (the integer Random.Range
 * excludes its upper bound, so the default 2 gives 0 or 1) and sends it as match state.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    [SerializeField]
    private int mapCount = 2;

    void Start()
    {
        MultiplayerController.Singleton.onLobbyReady.AddListener(SelectMap);
    }

    private void OnDisable()
    {
        MultiplayerController.Singleton.onLobbyReady.RemoveListener(SelectMap);
    }

    private void SelectMap(Nakama.IMatch match)
    {
        var map = Random.Range(0, mapCount);
        MultiplayerController.Singleton.SendMatchState(OpCodes.Map, MatchDataJson.MapSelection(map));
    }

}
