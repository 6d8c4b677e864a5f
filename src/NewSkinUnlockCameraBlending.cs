using UnityEngine;
using Cinemachine;

public class NewSkinUnlockCameraBlending : MonoBehaviour
{
    public static NewSkinUnlockCameraBlending instance;

    /// <summary>
    /// Lobby zooms out to the menu view, Landing zooms in on the drop spot.
    /// </summary>
    public enum CameraState
    {
        Lobby,
        Landing
    }
    Animator _animator;

    private void Awake()
    {
        instance = this;

        _animator = GetComponent<Animator>();
    }

    /// <summary>
    /// 0 zooms out, 1 zooms in, and any other value does nothing.
    /// </summary>
    public void SwitchState(int value)
    {
        switch (value)
        {
            case 0:
                _animator.Play("ZoomOut");
                break;
            case 1:
                _animator.Play("ZoomIn");
                break;
        }
    }

    public void SwitchState(CameraState state)
    {
        SwitchState((int)state);
    }
}
