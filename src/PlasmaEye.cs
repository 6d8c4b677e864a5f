/*
 * A Range weapon that copies its inspector values into the Weapon properties once base.OnEnable
 * has run. Each TimeToAttack plays its sound and fires through Range. After secondShotDelay it
 * calls DoRage, which repeats the attack while rage remains.
 */
using System.Collections;
using UnityEngine;

public class PlasmaEye : Range
{
    public float thisFireRate;
    public float attackCollideTime;
    public Vector2 thisWeaponForce;
    public Vector2 thisWeaponRange;
    public float secondShotDelay;
    [SerializeField] private AudioClip shootingSfx;

    protected override void OnEnable()
    {
        base.OnEnable();
        AttackCollideTime = attackCollideTime;
        Range = thisWeaponRange;
        Force = thisWeaponForce;
        FireRate = thisFireRate;
        ReadyToAttack = true;
        shootSfx = shootingSfx;
    }
    
    public override void TimeToAttack()
    {
        AudioController.instance.PlaySfx(shootSfx);
        base.TimeToAttack();
        StartCoroutine(NextShot());
    }

    private IEnumerator NextShot()
    {
        yield return new WaitForSeconds(secondShotDelay);
        DoRage();
    }
}
