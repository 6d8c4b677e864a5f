/*
 * Base for buttons that routes the required Button's onClick to an overridable ButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PressableButton : MonoBehaviour
{
    private Button _button;

    protected virtual void Awake()
    {
        _button = GetComponent<Button>();
        // Subclasses overriding Awake must call base.Awake, or clicks never reach ButtonClick.
        _button.onClick.AddListener(ButtonClick);
    }

    protected virtual void ButtonClick()
    {
        
    }
}
