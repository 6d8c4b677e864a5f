/*
 * Raises onBlendEnd when this virtual camera goes live with a valid outgoing camera, so going live
 * with no previous camera fires nothing. The listener is added only while enabled, and Awake
 * fetches the camera first.
 */
using UnityEngine;
using UnityEngine.Events;
using Cinemachine;

public class OnEndBlendManager : MonoBehaviour
{
    CinemachineVirtualCamera _cinemachine;

    public UnityEvent onBlendEnd;

    private void Awake()
    {
        _cinemachine = GetComponent<CinemachineVirtualCamera>();
    }

    private void OnEnable()
    {
        _cinemachine.m_Transitions.m_OnCameraLive.AddListener(OnCameraLive);
    }

    private void OnDisable()
    {
        _cinemachine.m_Transitions.m_OnCameraLive.RemoveListener(OnCameraLive);
    }

    private void OnCameraLive(Cinemachine.ICinemachineCamera vcamIn, Cinemachine.ICinemachineCamera vcamOut)
    {
        if(vcamOut != null && vcamOut.IsValid)
        {
            onBlendEnd?.Invoke();
        }
    }
}
