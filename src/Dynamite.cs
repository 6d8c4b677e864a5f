/*
 * Each time it is enabled, the inspector values are copied into the inherited AOE properties, and
 * ReadyToAttack is re-armed after a throw cleared it. This must happen before base.OnEnable, whose
 * timer reads ExpireTime at once.
 */
using UnityEngine;

public class Dynamite : AOE
{

    public float attackCollideTime;
    public float expireTime;
    public Vector2 thisWeaponForce;
    public Vector2 thisWeaponRange;

    protected override void OnEnable()
    {
        AttackCollideTime = attackCollideTime;
        Range = thisWeaponRange;
        Force = thisWeaponForce;
        ExpireTime = expireTime;
        ReadyToAttack = true;
        base.OnEnable();
    }
}
