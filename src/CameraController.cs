/*
 * Switches the camera blend state by the ball's horizontal position, with the shared instance
 * taken from the main camera's component.
 */
using Cinemachine;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;
    
    private Ball _ball;

    private void Awake()
    {
        instance = Camera.main.GetComponent<CameraController>();
        _ball = FindObjectOfType<Ball>();
    }

    
    void TargetChanger()
    {
        if (GameManager.instance.pause)
            return;

        if (_ball)
        {
            // Beyond x 4 selects state 1, below -4 state 2, and strictly between them state 0; at
            // exactly ±4 no branch runs and the current state stays.
            if (_ball.transform.position.x > 4)
            {
                CameraBlending.instance.SwitchState(1);
            }
            else if (_ball.transform.position.x < -4)
            {
                CameraBlending.instance.SwitchState(2);
            }
            else if (_ball.transform.position.x > -4 && _ball.transform.position.x < 4)
            {
                CameraBlending.instance.SwitchState(0);
            }
        }
    }
}
