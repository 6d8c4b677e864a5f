/*
 * Handles character upgrades. CharacterUpgrade adds the stats of the current character's level
 * entry onto its base stats. UpgradeCharacter advances the saved level of a character by one when
 * a data entry exists for the next level and the player holds enough coins and character cards.
 * The costs are taken through PlayerPrefsManager, and the level is saved only when the check
 * passes.
 */
using System.Linq;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    [SerializeField] private AudioClip upgradeSfx;
    public void CharacterUpgrade()
    {
        CreatCharacterScriptableObject character = GameManager.instance.currentCharacter;
        // The entry is chosen by its position in Levels, using currentLvl as the index, not by its
        // level field.
        CreatCharacterUpdateData levelData = GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.currentLvl];

        // Each stat is increased by the level entry's amount, so calling this twice adds the bonus
        // twice.
        character.range += levelData.range;
        character.resistance += levelData.resistance;
        character.speed += levelData.speed;
        character.fireRate += levelData.fireRate;
        character.jumpSpeed += levelData.jumpSpeed;
        character.basicAttackForce += levelData.basicAttackForce;
        character.curveAttackForce += levelData.curveAttackForce;
        character.powerUpForce += levelData.powerUpForce;
        character.powerUpBulletCount += levelData.powerUpBulletCount;
        character.skill += levelData.skill;
    }

    public void UpgradeCharacter(CreatCharacterScriptableObject character)
    {
        // The character is matched by nickname against all character data; an unknown nickname
        // returns without any change.
        CreatCharacterScriptableObject characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == character.characterNickName);
        if (characterData == null)
            return;
        int level = GameManager.instance.playerPrefsManager.GetCharacterLevel(characterData.characterNickName);
        CreatCharacterUpdateData lastLevel = characterData.Levels.FirstOrDefault(c => c.level == level);
        // If the saved level has no entry, nextLevel equals the saved level and the method
        // returns. For example, saved level 2 with entries 1 to 3 gives next level 3.
        int nextLevel = lastLevel != null ? lastLevel.level + 1 : level;
        if (nextLevel == level)
            return;
        CreatCharacterUpdateData updateLevel = characterData.Levels.FirstOrDefault(c => c.level == nextLevel);
        // With no entry for the next level, the character is already at its last level and nothing
        // changes.
        if (updateLevel == null)
            return;

        int coin = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin, 0);
        int card = GameManager.instance.playerPrefsManager.GetCharacterCardData(characterData.characterNickName.ToString(), 0);
        // Both the coin count and the card count must reach the next level's costs.
        if (coin >= updateLevel.coinNeeded && card >= updateLevel.characterCardNeeded)
        {
            AudioController.instance.PlaySfx(upgradeSfx);
            // The costs are passed as negative amounts, and the new level is stored only after
            // both are taken.
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, -updateLevel.coinNeeded);
            GameManager.instance.playerPrefsManager.SetCharacterCardData(characterData.characterNickName.ToString(), -updateLevel.characterCardNeeded);
            GameManager.instance.playerPrefsManager.SetCharacterLevel(characterData.characterNickName, nextLevel);
        }
        else
            Debug.Log("Insufficient items. Upgrade failed.");
    }



}
