/*
 * Shows one trophy road reward and lets the player claim it. Set shows the reward's trophy
 * threshold and picks one of three states: claimed if the character is already owned, unlocked if
 * the saved trophy count has reached the threshold, otherwise locked and tinted. Any reward type
 * other than Character destroys the object. OnSelect works only in the unlocked state: it adds the
 * character to the saved data, marks it claimed and starts the unlock presentation. Both methods
 * swap Nyx and Tyron when the reward matches the player's initial character, so a player who
 * started with one of them gets the other.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrophyRoadReward : MonoBehaviour
{
   [SerializeField] private Image image;
   [SerializeField] private TMP_Text trophyText;
   [SerializeField] private Image stateImage;
   [SerializeField] private Sprite lockedSprite;
   [SerializeField] private Sprite unlockedSprite;
   [SerializeField] private Sprite claimedSprite;
   [SerializeField] private Color lockedTint;

   /// <summary>
   /// Kept from Set so that OnSelect can read the type and character later.
   /// </summary>
   internal TrophyRoadRewardData reward;
   private bool isLocked = false;
   private bool isClaimed = false;
   
   public void Set(TrophyRoadRewardData reward)
   {
      this.reward = reward;
      stateImage.gameObject.SetActive(true);
      trophyText.text= reward.reachedTrophyCount.ToString();
      if (reward.rewardType == TrophyRoadRewardData.TrophyRoadRewardType.Character)
      {
         CreatCharacterScriptableObject data = reward.data as CreatCharacterScriptableObject;
         CharacterData initCharacter = GameManager.instance.playerPrefsManager.GetInitCharacter();
         // If the cast fails, the state image stays on with its previous sprite and both flags
         // keep their current values.
         if (data !=null)
         {
            if(initCharacter != null)
            {
               // The comparison ignores case. The swap applies only when the reward character is
               // the one GetInitCharacter returns; for example, a Nyx reward with initial
               // character Nyx shows Tyron instead.
               if(data.characterNickName.ToString().ToUpper() == initCharacter.character.ToUpper())
               {
                  if(data.characterNickName.ToString().ToUpper() == CharacterName.Nyx.ToString().ToUpper())
                  {
                     data = GameManager.instance.allCharactersData.characters
                        .FirstOrDefault(c => c.characterNickName == CharacterName.Tyron);
                  }
                  else if(data.characterNickName.ToString().ToUpper() == CharacterName.Tyron.ToString().ToUpper())
                  {
                     data = GameManager.instance.allCharactersData.characters
                        .FirstOrDefault(c => c.characterNickName == CharacterName.Nyx);
                  }
               }
            }
            image.sprite = data.fullBodyImage;
            image.color = new Color(1, 1, 1, 1);
            // Ownership is checked on the character after any swap, so the claimed state matches
            // what the player would receive.
            if (GameManager.instance.playerPrefsManager.GetCharacter(data.characterNickName) != null)
            {
               stateImage.sprite = claimedSprite;
               isClaimed = true;
               isLocked = false;
            }
            else if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy) >=
                     reward.reachedTrophyCount)
            {
               // The reward counts as reached when the saved count is at or above the threshold;
               // for example, 150 trophies unlocks a 150 reward.
               stateImage.sprite = unlockedSprite;
               image.color = new Color(1, 1, 1, 1);
               isLocked = false;
            }
            else
            {
               stateImage.sprite = lockedSprite;
               image.color = lockedTint;
               isLocked = true;
            }
         }
      }
      else
      {
         Destroy(gameObject);
      }
      
   }

   public void OnSelect()
   {
      // Taps on locked or already claimed rewards are ignored.
      if (isLocked || isClaimed) return;
      if (reward.rewardType == TrophyRoadRewardData.TrophyRoadRewardType.Character)
      {
         CharacterData ownedCharacter  = GameManager.instance.playerPrefsManager.GetCharacter((reward.data as CreatCharacterScriptableObject)
            .characterNickName);
         CharacterData initCharacter  = GameManager.instance.playerPrefsManager.GetInitCharacter();
         CreatCharacterScriptableObject rewardCharacter =reward.data as CreatCharacterScriptableObject; 
         // Here the swap depends on the reward character already being saved and matching the
         // initial character; otherwise the reward's own character is granted.
         if (ownedCharacter != null && initCharacter != null)
         {
            
            if (ownedCharacter.character.ToString().ToUpper() == initCharacter.character.ToUpper())
            {
               if(ownedCharacter.character.ToString().ToUpper() == CharacterName.Nyx.ToString().ToUpper())
               {
                  rewardCharacter = GameManager.instance.allCharactersData.characters
                     .FirstOrDefault(c => c.characterNickName == CharacterName.Tyron);
               }
               else if(ownedCharacter.character.ToString().ToUpper() == CharacterName.Tyron.ToString().ToUpper())
               {
                  rewardCharacter = GameManager.instance.allCharactersData.characters
                     .FirstOrDefault(c => c.characterNickName == CharacterName.Nyx);
               }
            }
         }
         // Saves the character first, then switches the state to claimed so that a second tap
         // returns early.
         GameManager.instance.playerPrefsManager.AddCharacter(rewardCharacter.characterNickName);
         stateImage.sprite = claimedSprite;
         image.color = new Color(1, 1, 1, 1);
         isLocked = false;
         isClaimed = true;
         // The unlock screen opens with the character's skin named "Default".
         UnlockNewSkin.instance
            .Init(rewardCharacter, 
               rewardCharacter.skins.FirstOrDefault(c=>c.skinName == "Default"));
      }
   }
   
}
