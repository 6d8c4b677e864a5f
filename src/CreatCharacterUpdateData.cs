/*
 * Upgrade asset for one character level, matched through its level field by GetLevel. It holds
 * weapon upgrade costs and values, the character's costs and stats at that level, and AI tuning.
 * The dynamic AI values are set per level, and the static ranges default to 1.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "UpdateFile", menuName = "ScriptableObjects/CreateCharacterUpdateFile", order = 2)]
public class CreatCharacterUpdateData : ScriptableObject
{
    public int level;
    [Header("---------------- Weapon Upgrade Data -----------------")]
    public int weaponCoinNeeded;
    public int weaponElementalCount;
    public int weaponMagazineCount;
    public float weaponCoolDownTime;
    [Header("---------------- Charcter Upgrade Data -----------------")]
    public int coinNeeded;
    public int characterCardNeeded;
    public float speed;
    public float jumpSpeed;
    public Vector2 range;
    public Vector2 basicAttackForce;
    public Vector2 curveAttackForce;
    public Vector2 powerUpForce;
    public float fireRate;
    public int powerUpBulletCount;
    public int resistance;
    public int skill;

    [Space]
    [Range(0f,1f)]public float defenceModePercentage;

    [Header("---------------- AI DYNAMIC SETTINGS -----------------")]
    public float attackCooldown;
    public float defenceCooldown;
    public float useItemLag;
    [Range(0f, 1f)] public float attackErrorPercentage;
    [Range(0f, 1f)] public float defenceErrorPercentage;
    [Range(0f, 1f)] public float useItemProbability;

    [Space]
    [Header("---------------- AI STATIC SETTINGS -----------------")]
    public float avoidMoveRange = 1f;
    [Space]
    public float jumpRange = 1f;
    public float doubleJumpRange = 1f;
    public float avoidJumpRange = 1f;
}
