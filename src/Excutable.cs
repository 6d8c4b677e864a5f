using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In edit mode, setting start removes the transition from every Button found, then resets itself
/// so it runs once.
/// </summary>
[ExecuteInEditMode]
public class Excutable : MonoBehaviour
{
    public AnimatorControllerParameter source;
    public bool start = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            var buttons = FindObjectsOfType<Button>();

            foreach (var item in buttons)
            {


                item.transition = Selectable.Transition.None;

            }
            start = false;
        }
    }

}
