/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class CollisionTester : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
