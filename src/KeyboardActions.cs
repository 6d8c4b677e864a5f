/*
 * Maps configured keys to UnityEvents. Every frame, each held key fires its onKeyPress, and then
 * each key released that frame fires its onKeyUP.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class KeyboardActions : MonoBehaviour
{
    public List<KeyboardKey> Keys = new List<KeyboardKey>();


    // Update is called once per frame
    void Update()
    {
        foreach (var key in Keys)
        {
            // GetKey is true on every frame the key stays down, so onKeyPress repeats each frame
            // rather than firing once.
            if (Input.GetKey(key.KeyCode))
            {
                key.onKeyPress.Invoke();
                Debug.Log(key.KeyCode);
            }
        }

        foreach (var key in Keys)
        {
            if (Input.GetKeyUp(key.KeyCode))
            {
                key.onKeyUP.Invoke();
            }
        }
    }
}

/// <summary>
/// Serializable so that the key list can be filled in the inspector.
/// </summary>
[System.Serializable]

public class KeyboardKey
{
    public KeyCode KeyCode;
    public UnityEvent onKeyPress = new UnityEvent();
    public UnityEvent onKeyUP = new UnityEvent();
}
