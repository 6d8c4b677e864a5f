/*
 * Plays an entrance animation once a UI element's screen position has crossed a chosen edge. Each
 * enable resets the scale and arms the check. Update then tests HasReachedSide every frame. On the
 * first true result it plays the clip once on the Animator, if there is one, and disarms. The main
 * camera and the Animator are fetched in Start.
 */
using System;
using UnityEngine;

public class UiElementEntrance : MonoBehaviour
{
    private Camera cam;
    [SerializeField] private Direction side;

    public enum Direction
    {
        Right,
        Left,
        Up,
        Down
    }

    /// <summary>
    /// Set on every enable, so the animation plays again after the object is shown again.
    /// </summary>
    private bool _isEntrancePending;

    [SerializeField] AnimationClip clip;

    private Animator _animator;
    [SerializeField] private float rightAlignment;
    [SerializeField] private float leftAlignment;
    [SerializeField] private float upAlignment;
    [SerializeField] private float downAlignment;

    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        _isEntrancePending = true;   
    }

    void Start()
    {
        // Camera.main is read only once; if it is missing, HasReachedSide stays false and the
        // entrance never plays.
        cam = Camera.main;
        _animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (!_isEntrancePending)
            return;

        if (HasReachedSide)
        {
            if (_animator != null)
            {
                _animator.Play(clip.name);
            }
            
            _isEntrancePending = false;
        }
    }

    /// <summary>
    /// Projects the element into screen space and compares one axis with an edge moved by the
    /// matching alignment. For example, Right with a screen width of 1080 and rightAlignment 100 is
    /// reached once x is below 980. Up and Down test y against the screen height and 0 in the same
    /// way.
    /// </summary>
    public bool HasReachedSide
    {
        get
        {
            if (cam)
            {
                switch (side)
                {
                    case Direction.Right:
                        if (!(cam.WorldToScreenPoint(transform.position).x < Screen.width - rightAlignment)) return false;
                        break;
                    case Direction.Left:
                        // The screen's left edge is screen x 0.
                        if (!(cam.WorldToScreenPoint(transform.position).x > 0 - leftAlignment)) return false;
                        break;
                    case Direction.Up:
                        if (!(cam.WorldToScreenPoint(transform.position).y <Screen.height - upAlignment)) return false;
                        break;
                    case Direction.Down:
                        if (!(cam.WorldToScreenPoint(transform.position).y > 0 - downAlignment)) return false;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return true;
            }
            else
            {
                Debug.Log("defuuult");

                return false;
            }
        }
    }
}
