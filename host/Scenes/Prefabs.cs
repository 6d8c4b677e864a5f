// The prefabs that data assets name (weapons, arena decorations): built once per session, outside
// the scenes, and registered under their names.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Builds the prefabs the data assets name; the scenes' own prefabs are built with them.</summary>
        public static void BuildPrefabs()
        {
            Engine.Asset(() =>
            {
                Assets.Prefab("Weapon.Sword", Sword());
                Handgun handgun = Gun<Handgun, HandGunBullet>("Handgun", 1);
                handgun.Set("secondHitPos", Build.Obj("SecondHitPos", handgun.transform).transform);
                Assets.Prefab("Weapon.Handgun", handgun.gameObject);
                Assets.Prefab("Weapon.ShutGun", Gun<ShutGun, ShutGunBullet>("ShutGun", 3).gameObject);
                Assets.Prefab("Weapon.Grenade", Gun<Grenade, GrenadeBullet>("Grenade", 1).gameObject);
                Assets.Prefab("Weapon.PlasmaEye", Gun<PlasmaEye, PlasmaEyeBullet>("PlasmaEye", 1).gameObject);
                Assets.Prefab("Arena.Platform", Build.UI("PlatformStaff"));
                return 0;
            });
        }

        /// <summary>A weapon at its carrier's centre, its hit position in front of it.</summary>
        private static T Weapon<T>(string name, out Transform hitPos) where T : Weapon
        {
            GameObject go = Build.Obj(name);
            hitPos = Build.Obj("HitPos", go.transform).transform;
            hitPos.localPosition = new Vector3(1, 0.5f);
            var weapon = go.Add<T>();
            weapon.shootSfx = Assets.Clip(name + "-shoot");
            return weapon;
        }

        /// <summary>The sword swings its hit box at the ball.</summary>
        private static GameObject Sword()
        {
            Sword sword = Weapon<Sword>("Sword", out Transform hitPos);
            sword.Set("hitPos", hitPos);
            sword.thisFireRate = 0.6f;
            sword.attackCollideTime = 0.1f;
            sword.thisWeaponForce = new Vector2(13, 10);
            sword.thisWeaponRange = new Vector2(3, 2);
            return sword.gameObject;
        }

        /// <summary>A gun fires its pooled bullets (a trigger; the grenade's also falls) from its hit position.</summary>
        private static T Gun<T, TBullet>(string name, int bullets) where T : Range where TBullet : Bullet
        {
            T gun = Weapon<T>(name, out Transform hitPos);
            gun.hitPos = hitPos;
            GameObject bullet = Build.Obj(name + "Bullet");
            bullet.layer = BulletLayer;
            bullet.Add<BoxCollider2D>().isTrigger = true;
            TBullet b = bullet.Add<TBullet>();
            if (b is GrenadeBullet grenade)
            {
                bullet.Add<Rigidbody2D>().gravityScale = 2;
                grenade.range = 3;
                grenade.bulletVelocity = new Vector2(8, 10);
            }
            gun.Set("bullet", bullet).Set("bulletSpeed", 30f).Set("bulletLifeTime", b is GrenadeBullet ? 1.5f : 0.8f).Set("concurrentBulletCount", bullets)
                .Set("thisFireRate", 0.6f).Set("attackCollideTime", 0.1f).Set("thisWeaponForce", new Vector2(13, 10)).Set("thisWeaponRange", new Vector2(3, 2))
                .Set("secondShotDelay", 0.2f).Set("shootingSfx", gun.shootSfx);
            return gun;
        }
    }
}
