/*
 * A Range weapon that fires twice per attack: the second shot comes secondShotDelay later from an
 * alternate muzzle. It also calls DoRage at once whenever rage is above zero.
 */
using System.Collections;
using UnityEngine;

public class Handgun : Range
{
    public float thisFireRate;
    public float attackCollideTime;
    public Vector2 thisWeaponForce;
    public Vector2 thisWeaponRange;
    
    [SerializeField] private Transform secondHitPos;
    private Transform _firstHitPos;
    
    public float secondShotDelay;
    [SerializeField] private AudioClip shootingSfx;

    void Start()
    {
        // Caches the inspector hitPos so the coroutine can toggle back to it.
        _firstHitPos = hitPos;
    }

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
        StartCoroutine(secondShotWaiter());
        if (rage > 0)
        {
            DoRage();
        }
    }
    private IEnumerator secondShotWaiter()
    {
        yield return new WaitForSeconds(secondShotDelay);
        // The swap persists between attacks. The first attack fires from the first muzzle and then
        // the second; the next attack fires from the second and then the first.
        hitPos = hitPos != secondHitPos ? secondHitPos : _firstHitPos;
        base.TimeToAttack();
    }
}
