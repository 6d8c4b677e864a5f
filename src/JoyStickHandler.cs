/*
 * Turns the joystick's axes into UnityEvents every frame, with exactly one event fired per frame.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Joystick))]
public class JoyStickHandler : MonoBehaviour
{
    public UnityEvent OnDragLeft = new UnityEvent();
    public UnityEvent OnDragRight = new UnityEvent();
    public UnityEvent OnDragEnd = new UnityEvent();
    public UnityEvent OnDragUp = new UnityEvent();
    public UnityEvent OnDragDown = new UnityEvent();
    private Joystick _joystick;
    // Start is called before the first frame update
    void Start()
    {
        _joystick = GetComponent<Joystick>();
    }

    // Update is called once per frame
    void Update()
    {
#region // LEFT RIGHT CONTROLS
        // The regions hide a single else-if chain. Vertical is tested only when Horizontal is
        // exactly 0, and OnDragEnd fires only when both axes are 0. For example, Horizontal 0.3
        // with Vertical -0.8 fires only OnDragRight.
        if (_joystick.Horizontal > 0)
        {
            OnDragRight.Invoke();
        }
        else if (_joystick.Horizontal < 0)
        {
            OnDragLeft.Invoke();

        }
        else
#endregion
#region // UP DOWN CONTROLS
        if (_joystick.Vertical > 0)
        {
            OnDragUp.Invoke();
        }
        else if (_joystick.Vertical < 0)
        {
            OnDragDown.Invoke();
        }
        else
#endregion
        {
            OnDragEnd.Invoke();
        }
    }
}
