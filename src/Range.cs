using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Range : Weapon
{
    public Transform hitPos;
    [SerializeField] private GameObject bullet;
    [SerializeField] private float bulletSpeed;
    [SerializeField] private float bulletLifeTime;
    [SerializeField] private int concurrentBulletCount = 1;
    public int rage;
    private int _rageTemp;
    private Bullet skinBullet;

    /// <summary>
    /// Resets the rage counter to full on each enable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        _rageTemp = rage;
        string strSkin =
            GameManager.instance.playerPrefsManager.GetActiveSkin(
                GameManager.instance.currentCharacter.characterNickName);
        var sk = GameManager.instance.currentCharacter.skins.FirstOrDefault(c => c.skinKey == strSkin);
        if (sk != null)
        {
            skinBullet = sk.bullet;
        }
    }

    public override void TimeToAttack()
    {
        AudioController.instance.PlaySfx(shootSfx);
        // Zeroing this ends the HitTimer loop, so one volley fires per attack.
        collideDuration = 0;
        var bulletDirection = GetBulletDirection();
        for (var i = 0; i < concurrentBulletCount; i++)
        {
            var bullet1 = skinBullet != null
                ? GameManager.instance.poolManager.CheckPool(skinBullet.gameObject).GetComponent<Bullet>()
                : GameManager.instance.poolManager.CheckPool(bullet).GetComponent<Bullet>();
            
            bullet1.carrier = carrier;
            bullet1.bulletForce = Force;
            bullet1.bulletSpeed = bulletSpeed;
            bullet1.bulletLifeTime = bulletLifeTime;
            var v = transform.rotation.y == 0 ? 1 : -1;
            // Each bullet gets its own vertical offset from the spread list, which holds
            // concurrentBulletCount entries.
            bullet1.bulletDirection = new Vector2(v, bulletDirection[i]);
            bullet1.transform.position = hitPos.position;
            bullet1.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds vertical offsets that fan out around startAngle, alternating up and down. With
    /// padding 0.2: a count of 3 gives [0, 0.2, -0.2]; a count of 4 gives [0.2, -0.2, 0.4, -0.4].
    /// Even counts leave no bullet in the centre.
    /// </summary>
    private List<float> GetBulletDirection(float startAngle = 0, float padding = 0.2f)
    {
        var result = new List<float>();
        var secondOdd = concurrentBulletCount % 2 == 0 ? 0 : 1;
        var flagDirection = true;
        var firstBullet = startAngle;
        float thirdBullet;
        float fourthBullet;

        fourthBullet = firstBullet;
        thirdBullet = firstBullet;

        firstBullet = startAngle;

        if (secondOdd != 0)
        {
            result.Add(firstBullet);

            for (var i = 1; i < concurrentBulletCount; i++)
            {
                if (flagDirection)
                {
                    thirdBullet += padding;
                    result.Add(thirdBullet);
                    flagDirection = false;
                }
                else
                {
                    fourthBullet -= padding;
                    result.Add(fourthBullet);
                    flagDirection = true;
                }
            }
        }
        else
        {
            thirdBullet = firstBullet + padding;
            fourthBullet = firstBullet - padding;
            result.Add(thirdBullet);
            result.Add(fourthBullet);
            for (var i = 2; i < concurrentBulletCount; i++)
            {
                if (flagDirection)
                {
                    thirdBullet += padding;
                    result.Add(thirdBullet);
                    flagDirection = false;
                }
                else
                {
                    fourthBullet -= padding;
                    result.Add(fourthBullet);
                    flagDirection = true;
                }
            }
        }

        return result;
    }

    public void DoRage()
    {
        // The counter is compared before it is decremented, so rage = 2 gives two extra attacks.
        // The call after that refills the counter and does not fire.
        if (_rageTemp-- > 0)
        {
            carrier.charAnimController.EndPowerUp(true);
            carrier.charAnimController.StartPowerUp();
            // Goes through Attack, so the repeat fires only if ReadyToAttack is true at that
            // moment.
            Attack(currentAttackType);
        }
        else
        {
            _rageTemp = rage;
        }
    }
}
