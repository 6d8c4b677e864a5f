/*
 * Contract for things that can be hit, taking a 2D force and an optional ground-impact flag.
 */
using UnityEngine;

public interface IAttackable
{
    public void Hit(Vector2 force, bool groundImpact = false);
}
