/*
 * Runs a chest-opening sequence that reveals a list of rewards one at a time and then shows them
 * together on a result panel. Set must run before the object is enabled, because it caches the
 * Animator that OnEnable uses. Set also supplies the rewards, sprites and owning panel.
 * Anim_OnOpen plays the first reward, and Next or Skip advance rewardIndex. Each finished reward
 * moves under rewardResultPanel. After the last reward, ShowResult sets showIsDone, so the next
 * Skip closes the panel instead of advancing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestUI : MonoBehaviour
{
    public List<RewardItem> rewards;

    private Animator animator;

    public Image lid, body;

    [SerializeField]
    private Transform rewardResultPanel;

    [SerializeField]
    private Transform rewardResultPanelMessage;
    
    private int rewardIndex = 0;

    internal ChestCreator chestData;

    public MainMenuUIController mainMenuController;

    private ChestRewardPanel chestRewardPanel;

    /// <summary>
    /// Cleared in Set and set only by ShowResult; it decides which branch Skip takes.
    /// </summary>
    bool showIsDone = false;
    void OnEnable()
    {
        animator.SetTrigger("Open");

        lid.sprite = chestData.lid;
        body.sprite = chestData.body;

        rewardIndex = 0;
        // Previous rewards are cleared from the result panel, and a zero scale hides the panel
        // until ShowResult restores it.
        List<GameObject> destroyResult = new List<GameObject>();
        for (int i = 0; i < rewardResultPanel.childCount; i++)
        {
            destroyResult.Add(rewardResultPanel.GetChild(i).gameObject);
        }
        destroyResult.ForEach(e => Destroy(e));
        rewardResultPanel.transform.localScale = Vector3.zero;
        HideResultPanelMessage();
    }

    public void Set(List<RewardItem> rewards, ChestCreator chestData,ChestRewardPanel chestRewardPanel)
    {
        this.chestRewardPanel = chestRewardPanel;
        this.chestData = chestData;
        this.rewards = rewards;
        animator = GetComponent<Animator>();
        animator.SetTrigger("Close");
        showIsDone = false;
    }

    /// <summary>
    /// Called from the open animation; it starts the first reward, or shows the summary when the
    /// list is empty.
    /// </summary>
    public void Anim_OnOpen()
    {
        // If the list is non-empty but rewardIndex is already past its end, nothing is played or
        // shown.
        if (rewards.Count > 0 && rewardIndex < rewards.Count)
        {
            rewards[rewardIndex].Play();
        }
        else if (rewards.Count == 0)
        {
            ShowResult();
        }
    }

    void OnDisable()
    {
        rewardIndex = 0;
        animator.SetTrigger("Reset");
    }

    /// <summary>
    /// With the default withDelay, NextTimer waits 0.5 s before DoNext; passing false advances in
    /// the same call.
    /// </summary>
    public void Next(bool withDelay = true)
    {
        if (withDelay)
        {
            StartCoroutine(NextTimer());
        }
        else
        {
            DoNext();
        }
    }

    private IEnumerator NextTimer()
    {
        yield return new WaitForSeconds(0.5f);
        DoNext();
    }

    public void Skip()
    {
        if (showIsDone)
        {
            StopAllCoroutines();
            DoEnd();
        }
        else
        {
            chestRewardPanel.PlaySkipSFX();

            // Skipping acts only while layer 0 sits in Chest_Open outside a transition; at other
            // times only the sound plays.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Chest_Open") && !animator.IsInTransition(0))
            {
                animator.SetTrigger("Skip");
                // The current reward finishes at once and joins the result panel. For example,
                // with 3 rewards and rewardIndex 2, the index becomes 3 and ShowResult runs.
                rewards[rewardIndex].transform.SetParent(rewardResultPanel);
                rewards[rewardIndex].Skip();
                rewardIndex = rewardIndex + 1;
                if (rewardIndex < rewards.Count)
                {
                    rewards[rewardIndex].Play();
                }
                else
                {
                    ShowResult();
                }

            }
        }
    }

    private void DoNext()
    {
        // The guard lets a call that arrives after the last reward still advance and show the
        // result without indexing past the list.
        if (rewardIndex < rewards.Count)
        {
            rewards[rewardIndex].Show();
            rewards[rewardIndex].transform.SetParent(rewardResultPanel);
        }

        rewardIndex = rewardIndex + 1;
        if (rewardIndex < rewards.Count)
        {
            rewards[rewardIndex].Play();
        }
        else
        {
            ShowResult();
        }
    }

    private void ShowResult()
    {
        Debug.Log("Showing result.");
        showIsDone = true;
        rewardResultPanel.gameObject.SetActive(true);
        rewardResultPanel.transform.localScale = new Vector3(0.63f, 0.65f, 0.65f);
        animator.SetTrigger("Fadeout");

        ShowResultPanelMessage();
    }

    /// <summary>
    /// After 3 s, it closes the panel only if the result is still showing.
    /// </summary>
    private IEnumerator EndTimer()
    {
        yield return new WaitForSeconds(3);
        if (showIsDone)
        {
            chestRewardPanel.Close();
        }
    }

    private void DoEnd()
    {
        animator.SetTrigger("Close");
        chestRewardPanel.Close();
    }

    void HideResultPanelMessage()
    {
        rewardResultPanelMessage.gameObject.SetActive(false);
    }

    void ShowResultPanelMessage()
    {
        rewardResultPanelMessage.gameObject.SetActive(true);
    }
}
