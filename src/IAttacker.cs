/*
 * Contract for attackers: force, range, collide-time and fire-rate settings for normal, curve and
 * charge attacks, a readiness flag, and calls that start an attack of a given type.
 */
using UnityEngine;

public interface IAttacker
{
    Vector2 Force { get; set; }
    Vector2 CurveForce { get; set; }
    Vector2 Range { get; set; }
    float AttackCollideTime { get; set; }
    float CurveAttackCollideTime { get; set; }
    float ChargeAttackCollideTime { get; set; }
    float FireRate { get; set; }
    float CurveFireRate { get; set; }
    bool ReadyToAttack { get; set; }

    void Attack(Weapon.AttackType attackType);
    void TimeToAttack();
}
