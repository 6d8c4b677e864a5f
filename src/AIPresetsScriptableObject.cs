using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

[System.Serializable]
public class AIMod
{
    public int trophy;
    public int value;
}

[CreateAssetMenu(fileName = "AIPresets", menuName = "ScriptableObjects/AI/Create Preset List", order = 2)]
public class AIPresetsScriptableObject : ScriptableObject
{
    /// <summary>
    /// Each preset is looked up by its level field; a level with no preset gives null to
    /// Instantiate.
    /// </summary>
    public CharacterAIPresetScriptableObject[] presets;

    [Space]
    public AIMod[] mods;

    public enum LastGameStatus
    {
        Win,
        Lose,
        Draw
    };


    // things below this line are the settings used

    [Range(0, 1)]
    public float defaultErrorPercentage = 0.7f;

    /* - the bigger it is the stronger ai gets faster
     * - the smaller it is the stronger ai gets slower
    */
    [Range(0, 1)]
    public float errorThreshold = 0.05f;
    [Range(0, 1)]
    public float minErrorPercentage = 0.2f;
    [Range(0, 1)]
    public float maxErrorPercentage = 0.9f;

    /// <summary>
    /// The tutorial scene always gets the level 0 preset unchanged; elsewhere the error rate adapts
    /// to the previous result.
    /// </summary>
    public CharacterAIPresetScriptableObject GetAIPresetDueToLevel(int level)
    {
     
        if (SceneManager.GetActiveScene().name== "GamePlayTutorial")
            return Instantiate(presets.FirstOrDefault(c => c.level == 0));
        
        // Results add up: each one moves on from the last match's error (the default before any).
        var error = EnemyAI.lastError == -1 ? defaultErrorPercentage : EnemyAI.lastError;

        switch (EnemyAI.lastGameStatus)
        {
            case LastGameStatus.Win:
                // A win lowers the error, so the opponent plays better.
                error -= errorThreshold;
                break;

            case LastGameStatus.Lose:
                error += errorThreshold;
                break;

            case LastGameStatus.Draw:
                // A draw keeps the last match's error; -1 means none yet, so the default stays.
                error = EnemyAI.lastError == -1 ? error : EnemyAI.lastError;
                break;
        }
        // E.g. default 0.7 after a win gives 0.65, which is inside the 0.2 to 0.9 bounds and so
        // kept.
        error = Mathf.Clamp(error, minErrorPercentage, maxErrorPercentage);
        

        // Works on a copy so writing the fields below leaves the preset asset unchanged.
        var aiConfig = Instantiate(presets.FirstOrDefault(c => c.level == level));

        aiConfig.attackErrorPercentage = error;
        aiConfig.defenceErrorPercentage = error;
        // Cooldown is twice the error, so 0.65 gives 1.3.
        aiConfig.attackCooldown = error * 2;
        
        // Stored so the next match can build on it.
        EnemyAI.lastError = error; 
        return aiConfig;
    }
}
