/*
 * On-screen controls that forward move, stop and jump presses to the local player's
 * InputController. OnEnable subscribes to whichever ready event applies, and that handler locates
 * the local player and its controller. Until the handler runs, inputController is null and the ?.
 * calls make every button do nothing. Each action is also sent to tutorialInputController in the
 * same way.
 */
using Nakama;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.InputSystem.OnScreen
{
    [AddComponentMenu("Input/MyOnScreenButton")]
    public class MyOnScreenMoveButton: MonoBehaviour
    {
        private Movement movement;
        private ToturialMovement tutorialMovement;
        private InputController inputController;
        private ToturialInputController tutorialInputController;
        private GameObject localPlayer;

        private void GetInputController(IMatch match)
        {
            // The IMatch parameter only fits onLobbyReady's listener type. The local player is the
            // object carrying PlayerNetworkLocalSync; if no such object exists, FindObjectOfType
            // returns null and .gameObject throws.
            localPlayer = FindObjectOfType<PlayerNetworkLocalSync>().gameObject;
            inputController = localPlayer.GetComponentInChildren<InputController>();
        }

        /// <summary>
        /// In the Netcode match the local player is the one the host's representer spawned, once all
        /// players are ready.
        /// </summary>
        private void GetLocalPlayer(float wait)
        {
            // The float parameter only fits the AllPlayersAreReady listener. This chain throws if
            // there is no local player object or if that object lacks NetworkPlayerRepresenter.
            localPlayer = Unity.Netcode.NetworkManager.Singleton.SpawnManager.GetLocalPlayerObject().GetComponent<NetworkPlayerRepresenter>().playerGameObject;
            inputController = localPlayer.GetComponentInChildren<InputController>();
        }

        private void OnEnable()
        {
            // Online (Nakama) the local player is known when the lobby is ready; without a
            // MultiplayerController it is the Netcode match.
            if (MultiplayerController.Singleton != null)
                MultiplayerController.Singleton.onLobbyReady.AddListener(GetInputController);
            else
                ScoreManager.AllPlayersAreReady.AddListener(GetLocalPlayer);
        }

        private void OnDisable()
        {
            if (MultiplayerController.Singleton != null)
                MultiplayerController.Singleton.onLobbyReady.RemoveListener(GetInputController);
            // This unsubscribes from AllPlayersAreReady even when MultiplayerController was used,
            // so the Netcode listener is cleared either way.
            ScoreManager.AllPlayersAreReady.RemoveListener(GetLocalPlayer);
        }

        public void MoveLeft()
        {
            inputController?.Move(-1);
            tutorialInputController?.Move(-1);
        }
        
        public void MoveRight()
        {
            inputController?.Move( 1);
            tutorialInputController?.Move( 1);
        }

        public void Stop()
        {
            inputController?.StopMove();
            tutorialInputController?.StopMove();
        }
        
        public void Jump()
        {
            inputController?.Jump();
            tutorialInputController?.Jump();
        }

    }
}
