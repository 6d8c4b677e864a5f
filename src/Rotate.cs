/*
 * Spins the object about its local z axis at speed degrees per second.
 */
using UnityEngine;

public class Rotate:MonoBehaviour
{
    public float speed;

    private void Update()
    {
        Do();
    }
    private void Do()
    {
        transform.Rotate(Vector3.forward*speed*Time.deltaTime);
    }
}
