/*
 * Deactivates its own GameObject whenever Deactivate is invoked.
 */
using UnityEngine;

public class Disabler : MonoBehaviour
{
    public void Deactivate()
    {
        this.gameObject.SetActive(false);
    }
}
