using UnityEngine;

public class GameplayMusic : MonoBehaviour
{
   
    public AudioClip music;
    // Start is called before the first frame update
    void Start()
    {
        // Needs AudioController.instance to be set before this Start runs.
        AudioController.instance.PlayMusicBg(music, false);
    }

}
