/*
 * Generic lazy singleton for network behaviours. The first read of Instance uses an existing T in
 * the scene, logging an error if there are several. If none exists, it creates a GameObject with
 * an underscore-prefixed name and adds T to it. The result is cached per closed generic type.
 */
using Unity.Netcode;
using UnityEngine;


public class NetworkSingleton<T> : NetworkBehaviour where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded equality treats a destroyed component as null, so the lookup runs
            // again after the instance is destroyed.
            if (_instance == null)
            {
                var instances = FindObjectsOfType(typeof(T)) as T[];

                if (instances.Length > 0)
                {
                    _instance = instances[0];
                }

                if (instances.Length > 1)
                {
                    Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
                }
                if (_instance == null)
                {
                    var obj = new GameObject();
                    obj.name = string.Format("_{0}", typeof(T).Name);

                    _instance = obj.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
