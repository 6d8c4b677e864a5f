/*
 * Reuses GameObjects per prefab: pools are keyed by prefab name, and a request returns the first
 * inactive object in that pool or instantiates and adds a new one. Returned objects are not
 * activated here, so a caller must activate them or the same object comes back on the next
 * request. Reset forgets every pool without destroying its objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    private GameObject _newObject;
    private Dictionary<string, List<GameObject>> _listPool = new Dictionary<string, List<GameObject>>();
    public GameObject CheckPool(GameObject prefab)
    {
        List<GameObject> pool;
        if (_listPool.Count < 0 || !(_listPool.ContainsKey(prefab.name)))
        {
            pool = new List<GameObject>();
            _listPool.Add(prefab.name, pool);
            return GetFromPool(pool, prefab);
        }

        _listPool.TryGetValue(prefab.name, out pool);
        return GetFromPool(pool, prefab);
    }

    private GameObject GetFromPool(List<GameObject> objPool, GameObject prefab)
    {
        if (objPool.Count != 0)
        {
            foreach (var obj in objPool)
            {
                if (!obj.activeInHierarchy)
                {
                    return obj;
                }
            }
        }
        
        _newObject = Instantiate(prefab);
        objPool.Add(_newObject);
        return _newObject;
    }

    public void Reset()
    {
        _listPool = new Dictionary<string, List<GameObject>>() { };
    }
}
