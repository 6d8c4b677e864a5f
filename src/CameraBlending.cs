/*
 * Drives a camera rig's Animator between named shots and briefly shakes every Cinemachine virtual
 * camera on each goal. OnEnable caches each camera's Perlin noise component by index and
 * subscribes Shake to ScoreManager.OnGoal; OnDisable removes that subscription, so goals shake the
 * cameras only while this component is enabled.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class CameraBlending : MonoBehaviour
{
    public static CameraBlending instance;
    private Animator _animator;

    [SerializeField] private CinemachineVirtualCamera[] _virtualCamera;
    private CinemachineBasicMultiChannelPerlin[] _virtualCameraNoise;

    private void Awake()
    {
        instance = this;
        _animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        _virtualCameraNoise = new CinemachineBasicMultiChannelPerlin[_virtualCamera.Length];
        for (int i = 0; i < _virtualCamera.Length; i++)
        {
            _virtualCameraNoise[i] = _virtualCamera[i].GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        }

        ScoreManager.OnGoal.AddListener(Shake);
    }

    private void OnDisable()
    {
        ScoreManager.OnGoal.RemoveListener(Shake);
    }

    public void SwitchState(int value)
    {
        // Codes 0 to 3 select the Mide, Right, Left and Start states; any other value leaves the
        // Animator as it is.
        switch (value)
        {
            case 0:
                _animator.Play("Mide");
                break;
            case 1:
                _animator.Play("Right");
                break;
            case 2:
                _animator.Play("Left");
                break;
            case 3:
                _animator.Play("Start");
                break;
            default:
                break;
        }
    }

    public void Shake(int side)
    {
        // A camera without noise (a null entry) is skipped.
        for (int i = 0; i < _virtualCameraNoise.Length; i++)
        {
            if (_virtualCameraNoise[i] != null) _virtualCameraNoise[i].m_AmplitudeGain = 2;
        }
    
        // Each call starts its own reset. A second goal 0.1 s after the first still has its noise
        // cleared 0.25 s after the first goal.
        StartCoroutine(Shaker());
    }

    IEnumerator Shaker()
    {
        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < _virtualCameraNoise.Length; i++)
        {
            if (_virtualCameraNoise[i] != null) _virtualCameraNoise[i].m_AmplitudeGain = 0;
        }
    }
}
