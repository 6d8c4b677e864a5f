/*
 * Moves the object around an ellipse each frame, with radii factor.x and factor.y and angle
 * advancing at speed radians per second.
 */
using UnityEngine;

public class FloatingSurfing : MonoBehaviour
{

    public Vector2 factor = Vector2.one;
    public float speed = 1f;

    private float _rot;
    
    private Vector3 _floatOffset;
    
    private Vector3 _pos;
    // Update is called once per frame
    void Update()
    {
        _rot += Time.deltaTime * speed;
        // Removing last frame's offset first keeps offsets from accumulating and preserves any
        // other movement of the base position.
        _pos = transform.position - _floatOffset;

        _floatOffset.x = Mathf.Cos(_rot) * factor.x;
        _floatOffset.y = Mathf.Sin(_rot) * factor.y;
        
        _pos += _floatOffset;

        transform.position = _pos;
    }
}
