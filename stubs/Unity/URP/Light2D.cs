// Stand-in for the Universal Render Pipeline's 2D light (UnityEngine.Experimental.Rendering.Universal
// .Light2D): it keeps its colour, intensity and inner radius; nothing is lit.
namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float pointLightInnerRadius { get; set; }
    }
}
