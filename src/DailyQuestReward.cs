/*
 * Grants daily-quest rewards. Opening a common or rare chest marks that chest as claimed in
 * PlayerPrefs and gathers its card, coin, item, drink and gem rewards. Each reward is stored
 * through the player prefs manager and gets an entry in the chest reward panel, which then opens.
 * TakeGem marks the gem reward as claimed and flies the given number of gems along three targets.
 * Each gem that lands passes one gem to storage and refreshes the main menu currency. Deactive
 * needs the controller fetched in OnEnable, so a DailyMissionUIController must sit on the same
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestReward : MonoBehaviour
{
	[SerializeField] private ChestRewardPanel chestRewardPanel;
	[SerializeField] private Animator commonChest;
	[SerializeField] private Animator rareChest;
	[SerializeField] private Animator gemAnimator;
	[SerializeField] private GameObject gem;
	[SerializeField] private RectTransform target;
	[SerializeField] private Transform secondTarget;
	[SerializeField] private Transform thirdTarget;
	DailyMissionUIController controller;

	private void OnEnable()
	{
		// The controller is looked up again each time the object is enabled, and Deactive reaches
		// the main menu through it.
		controller = GetComponent<DailyMissionUIController>();
	}

	/// <summary>
	/// Chest types other than Common and Rare skip the marking block and leave openedChest as a
	/// plain new Chest, which still gets isMission set and is opened.
	/// </summary>
	public void OpenChest(ChestCreator chest)
	{
		Chest openedChest = new Chest();
		if (chest.type == chestType.Common)
		{
			// Turns on the chest's second child and disables its button and animator so it can't
			// be claimed again. The "D" value under the chest's key records the claim in
			// PlayerPrefs.
			commonChest.transform.GetChild(1).gameObject.SetActive(true);
			openedChest = commonChest.GetComponent<Chest>();
			commonChest.GetComponent<Button>().interactable = false;
			commonChest.enabled = false;
			PlayerPrefs.SetString("DailyQuestChest1", "D");
		}
		else if (chest.type == chestType.Rare)
		{
			rareChest.transform.GetChild(1).gameObject.SetActive(true);
			openedChest = rareChest.GetComponent<Chest>();
			rareChest.GetComponent<Button>().interactable = false;
			rareChest.enabled = false;
			PlayerPrefs.SetString("DailyQuestChest3", "D");
		}
		// Each branch below stores its reward and adds a UI entry to this list. If a prefab is
		// unassigned, that branch skips both the storing and the display, even when the chest
		// holds that reward.
		List<RewardItem> rewards=new List<RewardItem>();
		if (chestRewardPanel.cardRewardPrefab != null)
		{
			foreach (var item in chest.GetCharacterCard(GameManager.instance.allCharactersData))
			{
				GameManager.instance.playerPrefsManager.SetCharacterCardData(item.Key.ToString(), item.Value);
				var cardI = Instantiate(chestRewardPanel.cardRewardPrefab, chestRewardPanel.rewardContainer);
				cardI.SetCard(item.Key, chestRewardPanel.chestUI);
				cardI.SetNumber(item.Value);
				rewards.Add(cardI);
				// A custom notification keyed by the character is pushed only when the helper
				// reports a level-up for that character.
				if (NotificationHelper.instance.CheckLevelUpNotificationForCharacter(item.Key))
				{
					NotificationManager.instance.Push(new Notification("CHARACTER|CARD|" + item.Key.ToString(), (int)NotificationTag.Custom));
				}
			}
		}
		if (chest.Coin > 0 && chestRewardPanel.coinRewardPrefab != null)
		{
			var amount = chest.Coin;
			GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, amount);
			var coin = Instantiate(chestRewardPanel.coinRewardPrefab, chestRewardPanel.rewardContainer);
			coin.SetReward(null, chestRewardPanel.chestUI, false, ItemName.GoalBlocker, true);
			coin.SetNumber(amount);
			rewards.Add(coin);
		}
		if (chest.itemCount > 0 && chestRewardPanel.itemRewardPrefab != null)
		{
			foreach (var item in chest.GetItems())
			{
				GameManager.instance.playerPrefsManager.SetData(item.Key.ToString(), item.Value);
				var itemI = Instantiate(chestRewardPanel.itemRewardPrefab, chestRewardPanel.rewardContainer);
				itemI.SetReward(null, chestRewardPanel.chestUI, true, item.Key, true);
				itemI.SetNumber(item.Value);
				rewards.Add(itemI);
			}
		}

		if (chest.energyDrink > 0 && chestRewardPanel.energyDrinkRewardPrefab != null)
		{
			GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Drink, chest.energyDrink);
			var drink = Instantiate(chestRewardPanel.energyDrinkRewardPrefab, chestRewardPanel.rewardContainer);
			drink.SetReward(null, chestRewardPanel.chestUI, false, ItemName.GoalBlocker, true);
			drink.SetNumber(chest.energyDrink);
			rewards.Add(drink);
		}
		if (chest.gems > 0 && chestRewardPanel.gemRewardPrefab != null)
		{
			var gemReward = Instantiate(chestRewardPanel.gemRewardPrefab, chestRewardPanel.rewardContainer);
			gemReward.SetReward(null, chestRewardPanel.chestUI, false, ItemName.GoalBlocker, true);
			gemReward.SetNumber(chest.gems);
			GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, chest.gems);
			rewards.Add(gemReward);
		}

		// The UI receives the full reward list and chest before the panel opens. For chest types
		// other than Common or Rare, the panel gets the plain new Chest, with isMission set.
		chestRewardPanel.chestUI.Set(rewards, chest, chestRewardPanel);
		openedChest.isMission = true;
		chestRewardPanel.Open(openedChest);
	}

	public void TakeGem(int amount)
	{
		// Marks the claim the same way the chests do, under the key DailyQuestChest2.
		gemAnimator.transform.GetChild(1).gameObject.SetActive(true);
		PlayerPrefs.SetString("DailyQuestChest2", "D");
		gemAnimator.enabled = false;
		gemAnimator.GetComponent<Button>().interactable = false;
        // Nothing is credited here; storage is updated one gem at a time in Deactive as each
        // flight ends.
        StartCoroutine(Gemloader(amount));
	}

	private IEnumerator Gemloader(int amount)
	{
		// A single WaitForSeconds is reused, so gems launch 0.1 s apart: an amount of 5 takes
		// about 0.4 s to launch. An amount of zero or less launches no gems and credits nothing.
		var wait = new WaitForSeconds(0.1f);
		for (int i = 0; i < amount; i++)
		{
			var flyingGem = GameManager.instance.poolManager.CheckPool(gem);
			// Each pooled gem restarts at a fixed world position and full scale. It then travels
			// secondTarget, thirdTarget and target in 0.6 s, after which iTween calls Deactive on
			// this object with the gem as its parameter.
			flyingGem.transform.position = new Vector3(3.5f, 2.8f, 52.5f);
			flyingGem.transform.localScale = Vector3.one;
			flyingGem.SetActive(true);
			iTween.MoveTo(flyingGem, iTween.Hash(
			   "path", new Vector3[] { secondTarget.position, thirdTarget.position, target.position },
			  "time", 0.6f,
			  "easetype", iTween.EaseType.easeInOutSine,
			  "oncomplete", "Deactive",
			  "oncompleteparams", flyingGem,
			  "oncompletetarget", gameObject
			  ));
			// The shrink runs for one second, so Deactive hides the gem at 0.6 s, before the
			// shrink ends.
			iTween.ScaleAdd(flyingGem, new Vector3(-0.2f, -0.2f, -0.2f), 1);
			yield return wait;
		}
	}

	void Deactive(object value)
	{
		((GameObject)value).SetActive(false);
		// Each landing passes 1 to SetData for the gem key, so launching a given amount makes that
		// many calls.
		GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Gem, 1);
		controller.mainMenu.UpdateCurrency();
	}
}
