using UnityEngine;
using UnityEngine.UI;

public class TouchBlockerToturial : MonoBehaviour
{
    public static TouchBlockerToturial instance;

    Image _myImage;

    /// <summary>
    /// The instance is set in Awake and the image in Start, so SetBlock must not be called before
    /// Start.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        _myImage = GetComponent<Image>();
    }

    public void SetBlock(bool value)
    {
        _myImage.raycastTarget = value;
    }
}
