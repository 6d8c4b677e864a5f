/*
 * Whenever this object starts, is enabled or is disabled, it calls Deactivate on the shared panel,
 * if one exists, which shows that panel for a set time.
 */
using UnityEngine;

public class TouchDeactivator : MonoBehaviour
{
    private void Start()
    {
        if(TouchDeactivatorPanel.instance != null )
        TouchDeactivatorPanel.instance.Deactivate();
    }
    private void OnEnable()
    {
        if (TouchDeactivatorPanel.instance != null)
            TouchDeactivatorPanel.instance.Deactivate();
    }
    private void OnDisable()
    {
        if (TouchDeactivatorPanel.instance != null)
            TouchDeactivatorPanel.instance.Deactivate();
    }
}
