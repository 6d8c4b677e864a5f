using System.Linq;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    [SerializeField] private AudioClip upgradeSfx;
    public void CharacterUpgrade()
    {
        CreatCharacterScriptableObject c = GameManager.instance.currentCharacter;
        // Indexes Levels by currentLvl directly, so currentLvl must be a valid index.
        CreatCharacterUpdateData d = GameManager.instance.currentCharacter.Levels[GameManager.instance.currentCharacter.currentLvl];

        // Adds the level's values on top of the current stats; calling twice applies them twice.
        c.range += d.range;
        c.resistance += d.resistance;
        c.speed += d.speed;
        c.fireRate += d.fireRate;
        c.jumpSpeed += d.jumpSpeed;
        c.basicAttackForce += d.basicAttackForce;
        c.curveAttackForce += d.curveAttackForce;
        c.powerUpForce += d.powerUpForce;
        c.powerUpBulletCount += d.powerUpBulletCount;
        c.skill += d.skill;
    }

    public void UpgradeCharacter(CreatCharacterScriptableObject character)
    {
        CreatCharacterScriptableObject c = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == character.characterNickName);
        if (c == null)
            return;
        int level = GameManager.instance.playerPrefsManager.GetCharacterLevel(c.characterNickName);
        CreatCharacterUpdateData lastLevel = c.Levels.FirstOrDefault(c => c.level == level);
        // With no entry for the stored level, nextLevel equals level and the upgrade stops.
        int nextLevel = lastLevel != null ? lastLevel.level + 1 : level;
        if (nextLevel == level)
            return;
        CreatCharacterUpdateData updateLevel = c.Levels.FirstOrDefault(c => c.level == nextLevel);
        if (updateLevel == null)
            return;

        int coin = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Coin, 0);
        int card = GameManager.instance.playerPrefsManager.GetCharacterCardData(c.characterNickName.ToString(), 0);
        // Both coins and cards must cover the cost of the next level.
        if (coin >= updateLevel.coinNeeded && card >= updateLevel.characterCardNeeded)
        {
            AudioController.instance.PlaySfx(upgradeSfx);
            // SetData receives a negative amount, so it is used here as a delta that spends the
            // coins.
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, -updateLevel.coinNeeded);
            GameManager.instance.playerPrefsManager.SetCharacterCardData(c.characterNickName.ToString(), -updateLevel.characterCardNeeded);
            GameManager.instance.playerPrefsManager.SetCharacterLevel(c.characterNickName, nextLevel);
        }
        else
            Debug.Log("Insufficient items. Upgrade failed.");
    }



}
