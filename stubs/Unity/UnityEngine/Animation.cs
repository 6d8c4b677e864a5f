// Stand-in for Unity's Animator. Nothing moves: the Animator records its current state, its
// parameters and the triggers set on it. The host may give a state the length and the animation
// events that its missing clip would have (AddState); entering such a state (by Play, by a trigger
// named for it, or as the default state) fires those events on the Animator's GameObject at their
// times and, at the end, moves on to the state's next state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = Array.Empty<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) => events = events.Append(evt).ToArray();
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public int fullPathHash => Animator.StringToHash("Base Layer." + (m_Name ?? ""));
        public bool loop => false;
        public bool IsName(string name) => name == m_Name || name == "Base Layer." + m_Name;
    }

    /// <summary>A state the host gives an Animator: its length, the events its clip fires and where it goes next.</summary>
    public sealed class AnimatorState
    {
        public string name;
        public float length;
        public string trigger;
        public string next;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimatorState AddEvent(float time, string functionName, string stringParameter = null)
        {
            events.Add(new AnimationEvent { time = time, functionName = functionName, stringParameter = stringParameter });
            return this;
        }
    }

    public class Animator : Behaviour
    {
        private List<AnimatorState> m_States = new List<AnimatorState>();
        private string m_DefaultState;
        private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private string m_State;
        private float m_StateTime;
        private int m_NextEvent;

        /// <summary>The triggers set on this Animator, in order.</summary>
        public List<string> triggers = new List<string>();

        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1;
        public AnimatorControllerParameter[] parameters =>
            m_Parameters.Select(p => new AnimatorControllerParameter { name = p.Key }).ToArray();

        /// <summary>The state the Animator is in (the host's, or the last one played).</summary>
        public string currentState => m_State;

        public AnimatorState AddState(string name, float length = 0, string next = null, string trigger = null, bool isDefault = false)
        {
            var state = new AnimatorState { name = name, length = length, next = next, trigger = trigger };
            m_States.Add(state);
            if (isDefault) m_DefaultState = name;
            return state;
        }

        public static int StringToHash(string name) => name.GetHashCode();

        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName);
            AnimatorState s = State(stateName);
            if (s != null) m_StateTime = normalizedTime * s.length;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
        {
            AnimatorState s = m_States.FirstOrDefault(x => StringToHash(x.name) == stateNameHash);
            if (s != null) Play(s.name, layer, normalizedTime);
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            m_Parameters[name] = true;
            AnimatorState s = m_States.FirstOrDefault(x => x.trigger == name);
            if (s != null) Enter(s.name);
        }

        public void SetTrigger(int id) { }
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public float GetFloat(string name) => m_Parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => m_Parameters[name] = value;
        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState s = State(m_State);
            float length = s?.length ?? 0;
            return new AnimatorStateInfo { m_Name = m_State, length = length, normalizedTime = length > 0 ? m_StateTime / length : 1 };
        }

        public bool IsInTransition(int layerIndex) => false;

        private AnimatorState State(string name) => name == null ? null : m_States.FirstOrDefault(x => x.name == name);

        private void Enter(string stateName)
        {
            m_State = stateName;
            m_StateTime = 0;
            m_NextEvent = 0;
        }

        private void Tick(float deltaTime)
        {
            if (!isActiveAndEnabled) return;
            if (m_State == null && m_DefaultState != null) Enter(m_DefaultState);
            AnimatorState s = State(m_State);
            if (s == null) return;
            m_StateTime += deltaTime * speed;
            List<AnimationEvent> events = s.events.OrderBy(e => e.time).ToList();
            while (m_NextEvent < events.Count && events[m_NextEvent].time <= m_StateTime + 1e-6f)
            {
                AnimationEvent e = events[m_NextEvent++];
                gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                if (m_State != s.name || !isActiveAndEnabled) return;
            }
            if (m_StateTime >= s.length && s.next != null) Enter(s.next);
        }

        internal static void TickAll()
        {
            foreach (Animator a in Engine.FindObjects(typeof(Animator), false).Cast<Animator>().ToList())
                a.Tick(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        /// <summary>A disabled Animator goes back to its default state when it is enabled again, as Unity's does.</summary>
        internal override void OnStateChanged(bool enabled)
        {
            if (!enabled) m_State = null;
        }
    }
}
