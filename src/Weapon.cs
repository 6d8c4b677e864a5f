/*
 * A base weapon that turns an Attack request into timed hits. When ReadyToAttack is set, Attack
 * raises OnReadyToAttack, records the type and starts HitTimer. HitTimer waits the type's collide
 * time, calls the overridable TimeToAttack once per frame while collideDuration lasts, then waits
 * out the rest of the fire rate before re-arming. Subclasses set the timing and force properties
 * after base.OnEnable finds the carrier, and UseBullet counts down ammo with a reload scheduled
 * through the UI cooldown.
 */
using System;
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour, IAttacker
{
    public enum AttackType
    {
        BasicAttack = 0,
        CurveAttack,
        ChargeAttack,
    }
    public delegate void OnReadyToAttackEventHandler(AttackType attackType);
    public event OnReadyToAttackEventHandler OnReadyToAttack;
    
    private int weaponLevel = 1;

    public int WeaponLevel
    {
        get => weaponLevel;
        set => weaponLevel = value;
    }

    public Vector2 Force { get; set; }
    public Vector2 CurveForce { get; set; }
    public AudioClip shootSfx;

    public Vector2 Range { get; set; }
    public float AttackCollideTime { get; set; }
    public float CurveAttackCollideTime { get; set; }
    public float ChargeAttackCollideTime { get; set; }
    public float FireRate { get; set; }
    public float CurveFireRate { get; set; }
    public Character carrier;
    public bool ReadyToAttack { get; set; }
    /// <summary>
    /// Each Attack resets this to 0.5. Overrides of TimeToAttack that set it to zero limit the hit
    /// loop to one call; otherwise the loop runs every frame for about half a second.
    /// </summary>
    [HideInInspector] public float collideDuration = 0.5f;
    public float CoolDownTime { get; set; }
    public int ElementalCount { get; set; }
    public int BulletCount { get; set; }
    public int MagazineCount { get; set; }
    public AttackType currentAttackType;


    protected virtual void OnEnable()
    {
        carrier = GetComponentInParent<Character>();
    }

    public virtual void Attack(AttackType attackType)
    {
        if (ReadyToAttack)
        {
            OnReadyToAttack?.Invoke(attackType);
            collideDuration = 0.5f;
            ReadyToAttack = false;
            currentAttackType = attackType;
            
            StartCoroutine(HitTimer());
        }
    }

    private IEnumerator HitTimer()
    {
        WaitForEndOfFrame waiter = new WaitForEndOfFrame();
        float waitAmount = currentAttackType == AttackType.BasicAttack
            ? AttackCollideTime
            : currentAttackType == AttackType.CurveAttack
                ? CurveAttackCollideTime
                : ChargeAttackCollideTime;
        
        // Only BasicAttack uses FireRate; curve and charge attacks both use CurveFireRate.
        float currentFireRate = currentAttackType == AttackType.BasicAttack
            ? FireRate
            : CurveFireRate;

        yield return new WaitForSeconds(waitAmount);

        while (collideDuration > 0)
        {
            TimeToAttack();
            collideDuration -= Time.deltaTime;
            yield return waiter;
        }

        // The collide wait counts toward the fire rate. With collide time 0.1 and fire rate 0.5,
        // the weapon re-arms about 0.5 s after Attack, plus the frames spent in the loop.
        float timeAmount = currentFireRate - waitAmount;
        yield return new WaitForSeconds(timeAmount);
        ReadyToAttack = true;
    }

    public virtual void TimeToAttack(){}

    public virtual bool UseBullet()
    {
        if (BulletCount <= 0)
        {
            return false;
        }
        else
        {
            BulletCount--;

            // The last bullet starts the cooldown. Its callback refills carrier.powerUpWeapon from
            // the character data and spends a magazine, or empties the rage bar when no magazines
            // are left. With 1 bullet and 2 magazines, this call returns true, leaves 0 bullets,
            // and after the cooldown leaves 1 magazine.
            if (BulletCount <= 0)
            {
                UIManager.instance.StartCoolDown(CoolDownTime, () =>
                {
                    if (MagazineCount > 0)
                    {
                        carrier.powerUpWeapon.BulletCount = carrier.characterScriptableCharacterData.powerUpBulletCount;
                        MagazineCount--;
                    }
                    else
                    {
                        UIManager.instance.rageBar.fillAmount = 0;
                    }
                });
            }

            return true;
        }
    }
}
