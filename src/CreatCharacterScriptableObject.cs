/*
 * Character definition asset holding base movement, combat and item stats, art and Spine data,
 * inventory, skins and a set of per-level upgrade assets. Levels and GetLevel find upgrades by
 * their level number, not by array position.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;



[CreateAssetMenu(fileName = "NYX", menuName = "ScriptableObjects/CreateNewCharacter", order = 2)]
public class CreatCharacterScriptableObject : ScriptableObject
{
    public CharacterName characterNickName;
    public string characterName;
    [HideInInspector]
    public int currentLvl;
    public int skill;
    /// <summary>
    /// Blank lines do not detach an attribute, so this one hides characterCard in the inspector.
    /// </summary>
    [HideInInspector]


    public int characterCard;
    [HideInInspector]
    public int characterKey;
    public float speed;
    public float jumpSpeed;
    public float jumpMass;
    public float gravity;
    public float fireRate;
    public float shieldTime;
    public float goalBlockerTime;
    public int resistance;
    public int powerUpBulletCount;
    public int magazineCount;
    public string skinName;
    public Vector2 range;
    public Vector2 basicAttackForce;
    public Vector2 curveAttackForce;
    public Vector2 powerUpForce;
    public Weapon myWeapon;
    public string weaponName;
    public Sprite icon;
    public Sprite fullBodyImage;
    public Sprite cardImage;
    public Sprite keyImage;
    public Spine.Unity.SkeletonDataAsset characterAsset;
    public CreatCharacterUpdateData[] lvlUpgrades;
    public System.Collections.Generic.List<InventoryItem> inventory;
    public CharacterSkin[] skins;

    /// <summary>
    /// Builds a new array sorted by level on every read; the serialized array keeps its own order.
    /// </summary>
    public CreatCharacterUpdateData[] Levels { get { return lvlUpgrades.OrderBy(c=>c.level).ToArray(); } }

    /// <summary>
    /// Returns null when no upgrade has this level. If several share a level, the first after the
    /// stable sort wins.
    /// </summary>
    public CreatCharacterUpdateData GetLevel(int level) { 
        return Levels.FirstOrDefault(c=> c.level == level);
    }
}
