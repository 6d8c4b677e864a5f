// Stand-in for Cinemachine: virtual cameras keep their priority and pipeline values (the Perlin
// noise gain); nothing moves the real camera. The brain's choice of the live camera is kept: of the
// enabled, active virtual cameras the one with the highest Priority is live (on a tie, the one
// enabled last); when the live camera changes, checked once a frame in LateUpdate, the new live
// camera raises m_Transitions.m_OnCameraLive(new camera, previous live camera or null). A
// state-driven camera makes the child camera mapped to its Animator's current state the live one.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        /// <summary>Whether the camera still exists.</summary>
        bool IsValid { get; }
    }

    public class CinemachineBrain
    {
        [Serializable]
        public class VcamActivatedEvent : UnityEvent<ICinemachineCamera, ICinemachineCamera> { }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour, ICinemachineCamera
    {
        [Serializable]
        public class TransitionParams
        {
            public CinemachineBrain.VcamActivatedEvent m_OnCameraLive = new CinemachineBrain.VcamActivatedEvent();
        }

        public int m_Priority = 10;
        public TransitionParams m_Transitions = new TransitionParams();

        // The brain's bookkeeping: the enabled cameras in the order they were enabled, the live one,
        // and the frame it was last chosen in.
        private static List<CinemachineVirtualCameraBase> s_Active = new List<CinemachineVirtualCameraBase>();
        private static CinemachineVirtualCameraBase s_Live;
        private static int s_ChosenFrame = -1;

        public int Priority { get => m_Priority; set => m_Priority = value; }

        public bool IsValid => this != null;

        protected virtual void OnEnable()
        {
            s_Active.Remove(this);
            s_Active.Add(this);
        }

        protected virtual void OnDisable() => s_Active.Remove(this);

        protected virtual void LateUpdate()
        {
            if (s_ChosenFrame == Time.frameCount) return;
            s_ChosenFrame = Time.frameCount;
            s_Active.RemoveAll(c => c == null);
            CinemachineVirtualCameraBase best = null;
            foreach (CinemachineVirtualCameraBase c in s_Active)
                if (best == null || c.m_Priority >= best.m_Priority) best = c;
            if (best == null || (object)best == s_Live) return;
            CinemachineVirtualCameraBase previous = s_Live;
            s_Live = best;
            best.m_Transitions.m_OnCameraLive.Invoke(best, previous);
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        /// <summary>The pipeline component of that type, on the camera's object or under it; null if there is none.</summary>
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>(true);
    }

    /// <summary>
    /// Follows an Animator: the child camera whose instruction names the current state (by its full
    /// path hash), or else the first child camera, gets the top priority and the others the lowest,
    /// so the brain makes it live.
    /// </summary>
    public class CinemachineStateDrivenCamera : MonoBehaviour
    {
        [Serializable]
        public struct Instruction
        {
            public int m_FullHash;
            public CinemachineVirtualCameraBase m_VirtualCamera;
        }

        public Animator m_AnimatedTarget;
        public Instruction[] m_Instructions = new Instruction[0];

        private void Update()
        {
            int hash = m_AnimatedTarget.GetCurrentAnimatorStateInfo(0).fullPathHash;
            CinemachineVirtualCameraBase live = GetComponentInChildren<CinemachineVirtualCameraBase>();
            foreach (Instruction i in m_Instructions)
                if (i.m_FullHash == hash) live = i.m_VirtualCamera;
            foreach (CinemachineVirtualCameraBase c in GetComponentsInChildren<CinemachineVirtualCameraBase>())
                c.Priority = c == live ? int.MaxValue : int.MinValue;
        }
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    /// <summary>The camera's noise; its amplitude gain is kept, nothing shakes.</summary>
    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1;
    }
}
