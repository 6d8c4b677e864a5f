/*
 * Holds one AI difficulty preset as a Unity asset, created from the ScriptableObjects/AI menu. The
 * static group sets distances, probabilities and cooldowns, and the dynamic group sets attack
 * timing and error rates.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AIPreset", menuName = "ScriptableObjects/AI/Create AI Preset", order = 1)]
public class CharacterAIPresetScriptableObject : ScriptableObject
{
    public int level;
    /// <summary>
    /// Range(0,1) limits values only in the Inspector; code that reads these fields sees whatever
    /// value is stored.
    /// </summary>
    [Range(0,1)] public float useItemProbability;
    [Space][Header("---------------- AI STATIC SETTINGS -----------------")]
    public float avoidMoveRange = 2;
    [Space]
    public float jumpRange = 15;
    public float doubleJumpRange = 17;
    public float avoidJumpRange = 5;
    [Range(0,1)][Space]
    public float defenceModePercentage = 0.01f;
    public float defenceCooldown = 0.1f;
    public float useItemLag = 2f;
    [Header("---------------- AI DYNAMIC SETTINGS -----------------")]
    public float attackCooldown = 2;
    [Range(0,1)]
    public float attackErrorPercentage =0.5f;
    [Range(0,1)]
    public float defenceErrorPercentage = 0.5f;
    
}
