/*
 * Holds a Maps value set in the inspector. It has no behavior of its own.
 */
using UnityEngine;


public class MapCheker : MonoBehaviour
{
    public Maps myMap;
}
