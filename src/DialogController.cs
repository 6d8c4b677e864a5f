/*
 * Spawns dialog prefabs chosen by DialogNames, using each enum value as an index into dialogs.
 */
using UnityEngine;

public class DialogController : MonoBehaviour
{
    public static DialogController instance;

    public Dialog[] dialogs;

    public void Awake()
    {
        instance = this;
    }

    public void Show(DialogNames dialog)
    {
        // The array order must match DialogNames; the clone appears at this object's position and
        // rotation.
        Instantiate(dialogs[(int) dialog], transform.position, transform.rotation);
    }
}
