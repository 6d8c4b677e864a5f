/*
 * Opens the DebugPanel, finding it even while its object is inactive.
 */
using UnityEngine;

public class DebugPanelButton : MonoBehaviour
{
    public void OnOpen()
    {
        FindObjectOfType<DebugPanel>(true).gameObject.SetActive(true);
    }
}
