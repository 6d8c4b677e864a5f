/*
 * Shows one arena on the trophy road. Set fills the name, counter and image, keeps the data and an
 * optional info panel, and places a reward marker for each reward. OpenInfoPanel opens the panel
 * only when one was given.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrophyRoadArena : MonoBehaviour
{
    [SerializeField] private TMP_Text nameText;
    [SerializeField] private TMP_Text counterText;
    [SerializeField] private Image image;

    [SerializeField] private TrophyRoadReward rewardPrefab;

    internal TrophyRoadArenaScriptableObject arenaData;

    [SerializeField] private Transform itemsParent;

    ArenaInfoPanel infoPanel;
    public void Set(string name, string counter, Sprite sprite, TrophyRoadArenaScriptableObject data, float sizeMultiplier = 1, ArenaInfoPanel infoPanel = null)
    {
        nameText.text = name;
        counterText.text = counter;
        image.sprite = sprite;
        this.infoPanel = infoPanel;
        arenaData = data;

        arenaData.rewards.ForEach(c =>
        {
            var reward = Instantiate(rewardPrefab, itemsParent);

            // Each marker's x is reachedTrophyCount times sizeMultiplier, and its y is kept; for
            // example, 400 trophies at 0.5 gives x = 200.
            reward.Set(c);

            (reward.transform as RectTransform).anchoredPosition = new Vector2(Convert.ToSingle(c.reachedTrophyCount) * sizeMultiplier, (reward.transform as RectTransform).anchoredPosition.y);
        });
    }

    public void OpenInfoPanel()
    {
        if(infoPanel != null)
        {
            infoPanel.Open(arenaData);
        }
    }
}
