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
                Assets.Prefab("Weapon.Sword", Weapon<Sword>("Sword"));
                Assets.Prefab("Weapon.Handgun", Weapon<Handgun>("Handgun"));
                Assets.Prefab("Weapon.ShutGun", Weapon<ShutGun>("ShutGun"));
                Assets.Prefab("Weapon.Grenade", Weapon<Grenade>("Grenade"));
                Assets.Prefab("Weapon.PlasmaEye", Weapon<PlasmaEye>("PlasmaEye"));
                Assets.Prefab("Arena.Platform", Build.UI("PlatformStaff"));
                return 0;
            });
        }

        private static GameObject Weapon<T>(string name) where T : Weapon
        {
            GameObject go = Build.Obj(name);
            go.Add<T>();
            return go;
        }
    }
}
