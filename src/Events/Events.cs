using System.Collections.Generic;
using Nakama;
using Unity.Services.Lobbies.Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

namespace Events
{
    #region Type Specific UnityEvents

    // These are actual classes, not just typedefs. You have to define a class that inherits UnityEvent<params> for
    // each permutation of parameters you need. You can name the event class whatever you like of course, but I put
    // Unity's default naming scheme inside of the <brackets> as an easy-to-remember reminder.
    
    public class EventLibrary : MonoBehaviour
    {
        
    }

    /// <summary>
    /// Unity cannot serialize a generic UnityEvent in the inspector, so each parameter combination
    /// needs its own concrete subclass.
    /// </summary>
    [System.Serializable] public class BoolEvent : UnityEvent<bool> { }

    [System.Serializable] public class StringEvent : UnityEvent<string> { }

    [System.Serializable] public class ColorEvent : UnityEvent<Color> { }
    
    [System.Serializable] public class FloatEvent : UnityEvent<float> { }

    [System.Serializable] public class IntEvent : UnityEvent<int> { }

    [System.Serializable] public class TransformEvent : UnityEvent<Transform> { }

    [System.Serializable] public class TransformsEvent : UnityEvent<List<Transform>> { }

    [System.Serializable] public class GameObjectEvent : UnityEvent<GameObject> { }

    [System.Serializable] public class GameObjectsEvent : UnityEvent<List<GameObject>> { }

    [System.Serializable] public class IntBoolEvent : UnityEvent<int,bool> { }

    [System.Serializable] public class Vector3Event : UnityEvent<Vector3> { }

    [System.Serializable] public class Vector2Event : UnityEvent<Vector2> { }

    /// <summary>
    /// Carries a Lobby model from Unity Gaming Services.
    /// </summary>
    [System.Serializable] public class LobbyEvent : UnityEvent<Lobby> { }
    
    /// <summary>
    /// Carries a Nakama match.
    /// </summary>
    [System.Serializable] public class MatchEvent : UnityEvent<IMatch> { }
 
    #endregion Type Specific UnityEvents
}
