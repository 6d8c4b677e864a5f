/*
 * A Melee weapon that copies its inspector values into Weapon's properties in Start, so they are
 * applied once rather than on every enable.
 */
using UnityEngine;

public class Sword : Melee
{
    public float thisFireRate;
    public float attackCollideTime;
    public Vector2 thisWeaponForce;
    public Vector2 thisWeaponRange;

    void Start()
    {
        AttackCollideTime = attackCollideTime;
        Range = thisWeaponRange;
        Force = thisWeaponForce;
        FireRate = thisFireRate;
        ReadyToAttack = true;
    }
}
