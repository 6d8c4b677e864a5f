/*
 * A Melee weapon that adds inspector fields for fire rates, per-attack collide times, forces and a
 * sound clip; it attacks the way Melee does.
 */
using UnityEngine;

public class Punch : Melee
{
    public float fireRate;
    public float curveFireRate;
    public float attackCollideTime;
    public float curveAttackCollideTime;
    public float chargeAttackCollideTime;
    public Vector2 thisWeaponBasicAttackForce;
    public Vector2 thisWeaponCurveAttackForce;
    [SerializeField] private AudioClip shootingSfx;
}
