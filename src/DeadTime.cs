/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class DeadTime : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
    }
}
