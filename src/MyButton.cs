/*
 * Routes clicks of the Button on the same object to the overridable OnButtonClick; a subclass
 * overriding Start must call base.Start to keep this wiring.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour
{
    protected Button button;

    protected virtual void Start()
    {
        button = GetComponent<Button>();
        if (button!=null)
        {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public virtual void OnButtonClick()
    {
    }
}
