// Stand-in for DOTween (DG.Tweening): Transform.DOMoveX with SetEase and OnComplete, the only parts
// the game uses. Tweens run in the frame loop from a hidden persistent runner object (its Update
// advances them over scaled game time), call OnComplete when they end and are then dropped; a
// tween whose target is destroyed stops without completing.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad
    }

    /// <summary>A running tween: it goes from its start value to its end value over its duration.</summary>
    public abstract class Tween
    {
        internal Object m_Target;
        internal float m_Duration;
        internal float m_Elapsed;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal bool m_Started;
        internal bool m_Active = true;
        internal int m_CreatedFrame;

        /// <summary>Reads the start value (at the tween's first update, as DOTween does).</summary>
        internal abstract void Startup();

        /// <summary>Applies the eased position 0..1 to the target.</summary>
        internal abstract void Apply(float t);

        internal float Evaluate(float t)
        {
            switch (m_Ease)
            {
                case Ease.OutQuad: return t * (2 - t);
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly System.Func<float> m_Getter;
        private readonly System.Action<float> m_Setter;
        private readonly float m_EndValue;
        private float m_StartValue;

        internal Tweener(Object target, System.Func<float> getter, System.Action<float> setter, float endValue, float duration)
        {
            m_Target = target;
            m_Getter = getter;
            m_Setter = setter;
            m_EndValue = endValue;
            m_Duration = duration;
        }

        internal override void Startup() => m_StartValue = m_Getter();

        internal override void Apply(float t) => m_Setter(Mathf.LerpUnclamped(m_StartValue, m_EndValue, Evaluate(t)));
    }

    public static class DOTween
    {
        private static List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenComponent s_Runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (s_Runner == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<DOTweenComponent>();
            }
            tween.m_CreatedFrame = Time.frameCount;
            s_Tweens.Add(tween);
            return tween;
        }

        /// <summary>Advances every tween by the frame's scaled time; a tween starts with the frame after its creation.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.m_Active || t.m_CreatedFrame >= Time.frameCount) continue;
                if (t.m_Target == null)
                {
                    t.m_Active = false;
                    continue;
                }
                if (!t.m_Started)
                {
                    t.m_Started = true;
                    t.Startup();
                }
                t.m_Elapsed += deltaTime;
                // A frame's worth of float rounding must not cost an extra frame.
                if (t.m_Elapsed >= t.m_Duration - 1e-4f) t.m_Elapsed = t.m_Duration;
                t.Apply(t.m_Duration > 0 ? t.m_Elapsed / t.m_Duration : 1);
                if (t.m_Elapsed >= t.m_Duration)
                {
                    t.m_Active = false;
                    try { t.m_OnComplete?.Invoke(); }
                    catch (System.Exception e) { Debug.LogException(e); }
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
        }
    }

    /// <summary>The hidden runner that advances the tweens each frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class ShortcutExtensions
    {
        /// <summary>Moves the transform's world x to endValue over duration seconds.</summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Add(new Tweener(target,
                () => target.position.x,
                x =>
                {
                    Vector3 p = target.position;
                    target.position = new Vector3(snapping ? Mathf.Round(x) : x, p.y, p.z);
                },
                endValue, duration));
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }
    }
}
