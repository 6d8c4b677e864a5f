// Stand-in for iTween (global namespace): MoveTo along a path, ScaleAdd, ShakeScale and Hash, the
// parts the game uses. As the real one, each tween is an iTween component added to the target
// GameObject; it starts on its first frame, advances in its Update over scaled game time (so it
// waits while the object is inactive and ends with it), sends its "oncomplete" message, and then
// destroys itself. A new tween of the same kind on an object replaces the running one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine
    }

    private enum Kind { MoveToPath, ScaleAdd, ShakeScale }

    private Kind m_Kind;
    private Hashtable m_Args;
    private float m_Time;
    private EaseType m_EaseType;
    private bool m_Running;
    private bool m_Stopped;
    private float m_Elapsed;
    private List<Vector3> m_Path;
    private Vector3 m_From;
    private Vector3 m_Amount;

    #region Public API

    /// <summary>Makes the argument table from alternating names and values (names are matched in lower case).</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the object from where it is through the points of "path" (Vector3[] or Transform[]) in world space.</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.MoveToPath);

    /// <summary>Adds amount to the object's local scale over time seconds.</summary>
    public static void ScaleAdd(GameObject target, Vector3 amount, float time) =>
        Launch(target, Hash("amount", amount, "time", time), Kind.ScaleAdd);

    /// <summary>Shakes the local scale by up to "x"/"y"/"z" (or "amount"), fading out over "time", then restores it.</summary>
    public static void ShakeScale(GameObject target, Hashtable args) => Launch(target, args, Kind.ShakeScale);

    #endregion

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null || args == null) return;
        var clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        foreach (iTween other in target.GetComponents<iTween>())
            if (other.m_Kind == kind && !other.m_Stopped)
            {
                other.m_Stopped = true;
                Destroy(other);
            }
        iTween tween = target.AddComponent<iTween>();
        tween.m_Kind = kind;
        tween.m_Args = clean;
        tween.m_Time = clean["time"] is System.IConvertible ? System.Convert.ToSingle(clean["time"]) : 1f;
        tween.m_EaseType = clean["easetype"] is EaseType ease ? ease : EaseType.linear;
    }

    private void Update()
    {
        if (m_Stopped || m_Args == null) return;
        if (!m_Running)
        {
            m_Running = true;
            Begin();
        }
        m_Elapsed += Time.deltaTime;
        // A frame's worth of float rounding must not cost an extra frame.
        if (m_Elapsed >= m_Time - 1e-4f) m_Elapsed = m_Time;
        float t = m_Time > 0 ? m_Elapsed / m_Time : 1;
        Apply(t);
        if (t >= 1) Complete();
    }

    private void Begin()
    {
        switch (m_Kind)
        {
            case Kind.MoveToPath:
                m_Path = new List<Vector3> { transform.position };
                if (m_Args["path"] is Transform[] transforms)
                    foreach (Transform p in transforms) m_Path.Add(p.position);
                else if (m_Args["path"] is Vector3[] points)
                    m_Path.AddRange(points);
                break;
            case Kind.ScaleAdd:
                m_From = transform.localScale;
                m_Amount = m_Args["amount"] is Vector3 add ? add : Vector3.zero;
                break;
            case Kind.ShakeScale:
                m_From = transform.localScale;
                m_Amount = m_Args["amount"] is Vector3 amount ? amount : new Vector3(Float("x"), Float("y"), Float("z"));
                break;
        }
    }

    private float Float(string key) => m_Args[key] is System.IConvertible ? System.Convert.ToSingle(m_Args[key]) : 0f;

    private void Apply(float t)
    {
        switch (m_Kind)
        {
            case Kind.MoveToPath:
                transform.position = PointOnPath(Ease(t));
                break;
            case Kind.ScaleAdd:
                transform.localScale = m_From + m_Amount * Ease(t);
                break;
            case Kind.ShakeScale:
                if (t >= 1) { transform.localScale = m_From; break; }
                float fade = 1 - t;
                transform.localScale = m_From + new Vector3(
                    Random.Range(-m_Amount.x, m_Amount.x) * fade,
                    Random.Range(-m_Amount.y, m_Amount.y) * fade,
                    Random.Range(-m_Amount.z, m_Amount.z) * fade);
                break;
        }
    }

    private float Ease(float t) =>
        m_EaseType == EaseType.easeInOutSine ? -0.5f * (Mathf.Cos(Mathf.PI * t) - 1) : t;

    /// <summary>The point at fraction t of the path's length, the path being straight between its points.</summary>
    private Vector3 PointOnPath(float t)
    {
        if (m_Path.Count == 1) return m_Path[0];
        float total = 0;
        for (int i = 1; i < m_Path.Count; i++) total += Vector3.Distance(m_Path[i - 1], m_Path[i]);
        if (total <= 0) return m_Path[m_Path.Count - 1];
        float distance = Mathf.Clamp01(t) * total;
        for (int i = 1; i < m_Path.Count; i++)
        {
            float segment = Vector3.Distance(m_Path[i - 1], m_Path[i]);
            if (distance <= segment && segment > 0)
                return Vector3.LerpUnclamped(m_Path[i - 1], m_Path[i], distance / segment);
            distance -= segment;
        }
        return m_Path[m_Path.Count - 1];
    }

    private void Complete()
    {
        m_Stopped = true;
        if (m_Args["oncomplete"] is string message)
        {
            GameObject receiver = m_Args["oncompletetarget"] as GameObject;
            if (receiver == null) receiver = gameObject;
            receiver.SendMessage(message, m_Args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
        Destroy(this);
    }
}
