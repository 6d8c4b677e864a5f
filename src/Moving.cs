/*
 * Drifts an object left along its own right axis while bobbing it up and down, and wraps it back
 * to the far right when it passes a left bound. _pos holds the base position without the bob,
 * which each frame moves. The sine offset, scaled by _yValue, is added on top when the transform
 * is set.
 */
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

public class Moving : MonoBehaviour
{
    public enum Direction {Right,Left,Up,Down}
    Vector2 _dir;
    [SerializeField] float _yValue = 1;
    [SerializeField] float _xValue = -18;

    [SerializeField] float speed;
    [SerializeField] float frequency;
    [SerializeField] float magnitude;

    Vector3 _pos,_localScale;
    void Start()
    {
        _pos = transform.position;
        _localScale = transform.localScale;
    }
    
    void Update()
    {
        CheckWhereToFace();
        MoveLeft();
    }
    void CheckWhereToFace()
    {
        // With the default _xValue of -18, an object passing x -18 jumps to x 18, and the base
        // position restarts from there.
        if (transform.position.x < _xValue)
        {
            transform.position = new Vector3(Mathf.Abs(_xValue), transform.position.y, transform.position.z);
            _pos = transform.position;
            _localScale = transform.localScale;
        }
    }
    void MoveLeft()
    {
        _pos-= transform.right * (Time.deltaTime * speed); 
        transform.position = _pos + new Vector3(0, _yValue, 0)*math.sin(Time.time * frequency*magnitude);
    }
    void MoveRight()
    {
        _pos += transform.right * (Time.deltaTime * speed);
        transform.position = _pos + new Vector3(0, _yValue, 0) * math.sin(Time.time * frequency * magnitude);
    }
}
