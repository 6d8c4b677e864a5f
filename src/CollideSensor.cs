using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger on a character's child that reports whether it touches something solid: the first one
/// in the hierarchy is the ground sensor, the second the side sensor. Disable makes it report false
/// for a while, e.g. on the take-off frame of a jump.
/// </summary>
public class CollideSensor : MonoBehaviour
{
    private readonly HashSet<Collider2D> _touching = new HashSet<Collider2D>();
    private float _disableTimer;

    public bool State()
    {
        // Colliders destroyed or disabled while touching never send an exit, so they are dropped here.
        _touching.RemoveWhere(c => c == null || !c.enabled || !c.gameObject.activeInHierarchy);
        return _disableTimer <= 0 && _touching.Count > 0;
    }

    public void Disable(float duration)
    {
        _disableTimer = duration;
    }

    private void Update()
    {
        _disableTimer -= Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.isTrigger)
            _touching.Add(other);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        _touching.Remove(other);
    }
}
