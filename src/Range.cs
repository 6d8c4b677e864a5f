/*
 * The base class for projectile weapons. OnEnable resets the rage counter and picks the bullet
 * prefab for the carrier's active skin. TimeToAttack takes concurrentBulletCount bullets from the
 * pool, aims them with the spread from GetBulletDirection and activates them at hitPos. DoRage
 * lets subclasses repeat the attack up to rage times.
 */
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
    private int _rageLeft;
    private Bullet skinBullet;

    protected override void OnEnable()
    {
        base.OnEnable();
        _rageLeft = rage;
        string activeSkin =
            GameManager.instance.playerPrefsManager.GetActiveSkin(
                GameManager.instance.currentCharacter.characterNickName);
        // When no skin matches the active key, skinBullet keeps whatever it held before, and the
        // inspector bullet is used only while that is null.
        var skin = GameManager.instance.currentCharacter.skins.FirstOrDefault(c => c.skinKey == activeSkin);
        if (skin != null)
        {
            skinBullet = skin.bullet;
        }
    }

    public override void TimeToAttack()
    {
        AudioController.instance.PlaySfx(shootSfx);
        // A zero collideDuration ends Weapon.HitTimer's loop after one volley.
        collideDuration = 0;
        var bulletDirection = GetBulletDirection();
        for (var i = 0; i < concurrentBulletCount; i++)
        {
            var shot = skinBullet != null
                ? GameManager.instance.poolManager.CheckPool(skinBullet.gameObject).GetComponent<Bullet>()
                : GameManager.instance.poolManager.CheckPool(bullet).GetComponent<Bullet>();
            
            shot.carrier = carrier;
            shot.bulletForce = Force;
            shot.bulletSpeed = bulletSpeed;
            shot.bulletLifeTime = bulletLifeTime;
            var facing = transform.rotation.y == 0 ? 1 : -1;
            // Each bullet's vertical direction comes from the spread list at the same index, and
            // its horizontal direction is the facing sign.
            shot.bulletDirection = new Vector2(facing, bulletDirection[i]);
            shot.transform.position = hitPos.position;
            shot.gameObject.SetActive(true);
        }
    }

    private List<float> GetBulletDirection(float startAngle = 0, float padding = 0.2f)
    {
        var result = new List<float>();
        // An odd count puts one bullet on startAngle and alternates outward by padding, so 3 gives
        // 0, 0.2, -0.2. An even count starts at plus and minus padding and keeps alternating, so 4
        // gives 0.2, -0.2, 0.4, -0.4.
        var odd = concurrentBulletCount % 2 == 0 ? 0 : 1;
        var goUp = true;
        var centre = startAngle;
        float up;
        float down;

        down = centre;
        up = centre;

        if (odd != 0)
        {
            result.Add(centre);

            for (var i = 1; i < concurrentBulletCount; i++)
            {
                if (goUp)
                {
                    up += padding;
                    result.Add(up);
                    goUp = false;
                }
                else
                {
                    down -= padding;
                    result.Add(down);
                    goUp = true;
                }
            }
        }
        else
        {
            up = centre + padding;
            down = centre - padding;
            result.Add(up);
            result.Add(down);
            for (var i = 2; i < concurrentBulletCount; i++)
            {
                if (goUp)
                {
                    up += padding;
                    result.Add(up);
                    goUp = false;
                }
                else
                {
                    down -= padding;
                    result.Add(down);
                    goUp = true;
                }
            }
        }

        return result;
    }

    public void DoRage()
    {
        // The check uses a post-decrement. With rage 2, the first and second calls attack (leaving
        // 1, then 0). The third call finds 0, drops the counter to -1, and resets it to 2 without
        // attacking. Attack itself acts only while ReadyToAttack is set.
        if (_rageLeft-- > 0)
        {
            carrier.charAnimController.EndPowerUp(true);
            carrier.charAnimController.StartPowerUp();
            Attack(currentAttackType);
        }
        else
        {
            _rageLeft = rage;
        }
    }
}
