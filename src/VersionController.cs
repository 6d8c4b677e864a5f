/*
 * On start, writes "V:" followed by the application version into the Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionController : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = "V:" + Application.version;
    }
}
