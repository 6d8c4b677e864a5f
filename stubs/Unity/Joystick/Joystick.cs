// Stand-in for the Joystick Pack's Joystick base class and VariableJoystick (global namespace): the
// pointer handlers turn the pointer's screen position, relative to the background's centre and
// radius, into the Horizontal/Vertical input (clamped to the unit circle, zero inside the dead
// zone, reduced to one axis or snapped to -1/0/1 as configured) and place the handle. The host
// delivers the taps by calling OnPointerDown, OnDrag and OnPointerUp. Screen positions are the
// world positions of the UI in a screen-space-overlay canvas, or go through the canvas camera.
// AxisOptions and JoystickType are the game's own files, which this engine-side assembly cannot
// see, so the axis setting is kept as the number AxisOptions stores (0 both, 1 horizontal, 2 vertical).
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] private float handleRange = 1;
    [SerializeField] private float deadZone = 0;
    private const int Both = 0, HorizontalOnly = 1, VerticalOnly = 2;

    [SerializeField] private int axisOptions = Both;
    [SerializeField] private bool snapX = false;
    [SerializeField] private bool snapY = false;

    [SerializeField] protected RectTransform background = null;
    [SerializeField] private RectTransform handle = null;

    private Vector2 m_Input = Vector2.zero;

    public float Horizontal => snapX ? Snap(m_Input.x, HorizontalOnly) : m_Input.x;
    public float Vertical => snapY ? Snap(m_Input.y, VerticalOnly) : m_Input.y;
    public Vector2 Direction => new Vector2(Horizontal, Vertical);

    public float HandleRange { get => handleRange; set => handleRange = Mathf.Abs(value); }
    public float DeadZone { get => deadZone; set => deadZone = Mathf.Abs(value); }

    protected virtual void Start()
    {
        HandleRange = handleRange;
        DeadZone = deadZone;
        if (GetComponentInParent<Canvas>() == null)
            Debug.LogError("The Joystick is not placed inside a canvas");
        if (handle != null) handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public void OnDrag(PointerEventData eventData)
    {
        Canvas canvas = GetComponentInParent<Canvas>();
        Camera cam = CanvasCamera(canvas);
        float scale = canvas != null ? canvas.scaleFactor : 1;
        Vector2 center = cam != null ? (Vector2)cam.WorldToScreenPoint(background.position) : (Vector2)background.position;
        Vector2 radius = background.sizeDelta / 2;
        Vector2 offset = eventData.position - center;
        m_Input = new Vector2(Divide(offset.x, radius.x * scale), Divide(offset.y, radius.y * scale));
        if (axisOptions == HorizontalOnly) m_Input = new Vector2(m_Input.x, 0);
        else if (axisOptions == VerticalOnly) m_Input = new Vector2(0, m_Input.y);
        HandleInput(m_Input.magnitude, m_Input.normalized, radius, cam);
        if (handle != null) handle.anchoredPosition = m_Input * radius * handleRange;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        m_Input = Vector2.zero;
        if (handle != null) handle.anchoredPosition = Vector2.zero;
    }

    /// <summary>Applies the dead zone and keeps the input inside the unit circle.</summary>
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > deadZone)
        {
            if (magnitude > 1) m_Input = normalised;
        }
        else
            m_Input = Vector2.zero;
    }

    /// <summary>The position, in this joystick's own rectangle, of a screen point (for placing the background under a touch).</summary>
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        Camera cam = CanvasCamera(GetComponentInParent<Canvas>());
        Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPosition) : (Vector3)screenPosition;
        return transform.InverseTransformPoint(world);
    }

    private static Camera CanvasCamera(Canvas canvas) =>
        canvas != null && canvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.worldCamera : null;

    private static float Divide(float a, float b) => b == 0 ? 0 : a / b;

    /// <summary>-1, 0 or 1; with both axes in use, a direction within 22.5° of the other axis counts as 0.</summary>
    private float Snap(float value, int snapAxis)
    {
        if (value == 0) return 0;
        if (axisOptions == Both)
        {
            float angle = Vector2.Angle(m_Input, Vector2.up);
            if (snapAxis == HorizontalOnly)
                return angle < 22.5f || angle > 157.5f ? 0 : Mathf.Sign(value);
            return angle > 67.5f && angle < 112.5f ? 0 : Mathf.Sign(value);
        }
        return Mathf.Sign(value);
    }
}

/// <summary>The pack's switchable joystick; the game reads only its input, so it behaves as a fixed joystick.</summary>
public class VariableJoystick : Joystick { }
