/*
 * Dims the 2D light on this object while something is inside its trigger and brightens it again
 * after an exit. Inner radius, colour and the global light's intensity all move toward their dim
 * or normal values. A trigger event only flips two flags; Update then eases each value every frame
 * toward the chosen target.
 */
using UnityEngine;

public class LightsManager : MonoBehaviour
{
  
    private UnityEngine.Experimental.Rendering.Universal.Light2D _sunLight;
    [SerializeField] private UnityEngine.Experimental.Rendering.Universal.Light2D globalLight;

    [SerializeField] private float normalLightVal;
    [SerializeField] private float dimLightVal;
    [SerializeField] private float globalLightDimVal;
    [SerializeField] private float globalLightNormVal;
    [SerializeField] private float lerpTime;
    [SerializeField] private Color _sunLightNormColor;
    [SerializeField] private Color _sunLightDimColor;

    /// <summary>
    /// Both flags start false, so nothing changes until the first trigger event. After that, one of
    /// them is always true.
    /// </summary>
    private bool _decreasing;
    private bool _increasing;
    void Start()
    {
        _sunLight = GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider counts, with no tag check, and the most recent enter or exit sets the
        // direction.
        _increasing = false;
        _decreasing = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        _increasing = true;
        _decreasing = false;
    }

    void Update()
    {
       if(_decreasing)
        { 
            // Each frame covers lerpTime × deltaTime of the remaining gap: with lerpTime 2 at 60
            // fps, that is about 3.3%, so the value approaches the target without landing on it. A
            // factor of 1 or more clamps and jumps straight to the target.
            _sunLight.pointLightInnerRadius = Mathf.Lerp(_sunLight.pointLightInnerRadius, dimLightVal, lerpTime * Time.deltaTime);
            _sunLight.color = Color.Lerp(_sunLight.color, _sunLightDimColor, lerpTime * Time.deltaTime);
            globalLight.intensity = Mathf.Lerp(globalLight.intensity, globalLightDimVal, lerpTime * Time.deltaTime);
        }

       if(_increasing)
        { 
            _sunLight.pointLightInnerRadius = Mathf.Lerp(_sunLight.pointLightInnerRadius, normalLightVal, lerpTime * Time.deltaTime); 
            _sunLight.color = Color.Lerp(_sunLight.color, _sunLightNormColor, lerpTime * Time.deltaTime);
            globalLight.intensity = Mathf.Lerp(globalLight.intensity, globalLightNormVal, lerpTime * Time.deltaTime);
        }
    }
}
