/*
 * Loads a scene through the Netcode NetworkManager's scene manager in Single mode, which replaces
 * the scenes already loaded.
 */
using Unity.Netcode;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestNetworkedSceneManager : MonoBehaviour
{
    [SerializeField]
    private PiratePanic.GameConfiguration _gameConfiguration;

    public void LoadScene(string sceneName)
    {
        NetworkManager.Singleton.SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }
}
