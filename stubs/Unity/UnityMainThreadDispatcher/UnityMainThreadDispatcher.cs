// Stand-in for UnityMainThreadDispatcher (global namespace): a persistent MonoBehaviour whose
// Update runs, on the frame loop, the actions that other threads (e.g. socket callbacks) enqueue.
// Instance() creates it on demand, which (as any object creation in Unity) must happen on the main
// thread; once it exists, Instance() and Enqueue may be called from any thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static Queue<Action> s_ExecutionQueue = new Queue<Action>();
    private static UnityMainThreadDispatcher s_Instance;

    public static UnityMainThreadDispatcher Instance()
    {
        UnityMainThreadDispatcher instance = s_Instance;
        if (instance != null) return instance;
        if (!(SynchronizationContext.Current is UnitySynchronizationContext))
            throw new UnityException("UnityMainThreadDispatcher can only be created from the main thread.");
        var go = new GameObject("UnityMainThreadDispatcher");
        DontDestroyOnLoad(go);
        s_Instance = go.AddComponent<UnityMainThreadDispatcher>();
        return s_Instance;
    }

    /// <summary>Queues an action to run in the dispatcher's next Update.</summary>
    public void Enqueue(Action action)
    {
        lock (s_ExecutionQueue) s_ExecutionQueue.Enqueue(action);
    }

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Update()
    {
        Action[] actions;
        lock (s_ExecutionQueue)
        {
            actions = s_ExecutionQueue.ToArray();
            s_ExecutionQueue.Clear();
        }
        foreach (Action action in actions)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e, this); }
        }
    }

    private void OnDestroy()
    {
        if (s_Instance == this) s_Instance = null;
    }
}
