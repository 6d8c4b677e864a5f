/*
 * Shows smoothed frames per second. The average frame time moves 10% toward each new frame time,
 * and the result is rounded up.
 */
using UnityEngine;
using TMPro;

public class ShowFPS : MonoBehaviour
{
    public TMP_Text fpsText;
    public float deltaTime;
    private float _fps;

    private void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        _fps = (1.0f / deltaTime);
        fpsText.text = Mathf.Ceil(_fps).ToString();
    }
}
