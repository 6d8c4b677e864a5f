/*
 * Builds the arena leaderboard each time it is enabled. It sets the banner and title from the
 * current arena and rebuilds one row per entry, sorted by trophies with the local player's saved
 * name and trophies. It then fills the pinned player row and scrolls to the top. One frame later,
 * and on every scroll change, the pinned rank box is shown only while the player's row sits below
 * it, and the top button only once the content has scrolled past 10 units. Selecting the current
 * rank scrolls the player's row into view.
 */
#region System
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
#endregion System

public class Leaderboard : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private LeaderboardRecord recordReference;

    [SerializeField] private RectTransform container;
    [SerializeField] private ScrollRect scrollRect;

    [SerializeField] private Image banner;  
    [SerializeField] private TMP_Text arenaTitleText;
    [SerializeField] private GameObject topButton;

    [Space, Header("Current Player Record")]
    [SerializeField] private TMP_Text playerRankText;
    [SerializeField] private TMP_Text playerNameText;
    [SerializeField] private TMP_Text playerTrophyText;
    [SerializeField] private Image playerIcon;

    [SerializeField] private Transform rankBoxTransform;
    #endregion Serialized Fields

    #region Private Fields
    [Space, SerializeField] private float scrollTopPosition;
    [SerializeField] private float selectedRankScrollOffset;

    /// <summary>
    /// Set by GenerateRecords to the row flagged as the player; CheckCurrentPlayerRank and
    /// OnCurrentRankSelected read it.
    /// </summary>
    private RectTransform playerRecordTransform;

    /// <summary>
    /// Holds the rows built by the last GenerateRecords so the next build can destroy them;
    /// ClearRecords creates it on first use.
    /// </summary>
    private List<GameObject> recordObjects;

    /// <summary>
    /// Cached in Start, but the first OnEnable runs before Start, so that first coroutine yields
    /// null, which also waits one frame.
    /// </summary>
    private WaitForEndOfFrame waitingForOneFrame;
    #endregion

    #region Unity Methods
    void Start()
    {
        waitingForOneFrame = new WaitForEndOfFrame();
    }
    private void OnEnable()
    {
        TrophyRoadArenaScriptableObject currentArena = GameManager.instance.playerPrefsManager.GetCurrentArena();

        //Set background and title
        banner.sprite = currentArena.banner;
        arenaTitleText.text = currentArena.arenaName;

        //Generate Records
        GenerateRecords();

        //Get Local Player Icon
        // Assumes the leaderboard holds an entry flagged isPlayer; its rank is the value
        // GenerateRecords just wrote.
        var localPlayer = LeaderBoardManager.instance.leaderboard.FirstOrDefault(c => c.isPlayer);
        playerNameText.text = localPlayer.playerName;
        playerRankText.text = localPlayer.rank.ToString();
        playerTrophyText.text = localPlayer.trophy.ToString();
        // The pinned row takes the icon of the currently selected character, not the record's
        // character.
        playerIcon.sprite = GameManager.instance.currentCharacter.icon;

        //Move to top
        MoveToTop();
        // The rank check waits a frame so the new rows have their layout positions before they are
        // compared.
        StartCoroutine(CheckCurrentPlayerRankTimer());
    }
    #endregion Unity Methods

    #region Misc Methods
    /// <summary>
    /// Defers CheckCurrentPlayerRank until after the frame in which the rows were created.
    /// </summary>
    private IEnumerator CheckCurrentPlayerRankTimer()
    {
        //Wait To Setup ScrollView
        yield return waitingForOneFrame;
        CheckCurrentPlayerRank();
    }
    /// <summary>
    /// Compares world y positions, so the pinned box appears only when the player's row lies lower
    /// than it. The top button appears once the container's anchored y exceeds 10.
    /// </summary>
    private void CheckCurrentPlayerRank()
    {
        //Check Player Rank
        rankBoxTransform.gameObject.SetActive(playerRecordTransform.transform.position.y < (rankBoxTransform.position.y));

        //Top Button
        topButton.SetActive(container.anchoredPosition.y > 10);
    }

    /// <summary>
    /// Sorts twice because the player's trophy count is replaced after the first sort. For example,
    /// a listed 120 replaced by a saved 300 must move that row up. OrderByDescending is stable, so
    /// tied entries keep their prior order.
    /// </summary>
    private void GenerateRecords()
    {
        ClearRecords();

        //Get leaderboard
        LeaderBoardCharacterData[] records = LeaderBoardManager.instance.GetLeaderBoard().ToArray();

        //Sort
        records = records.OrderByDescending(c => c.trophy).ToArray();

        //Set local player's score
        var player = records.FirstOrDefault(c => c.isPlayer);
        // Writes the saved name and trophies into the player's entry, with an empty name and 0
        // when nothing is saved.
        player.playerName = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, "");
        player.trophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0);

        //Sort again
        records = records.OrderByDescending(c => c.trophy).ToArray();

        //Character data
        CreatCharacterScriptableObject[] allCharactersData = GameManager.instance.allCharactersData.characters;

        // Ranks run from 1 in sorted order, so the row with the most trophies is rank 1.
        for (int i = 0; i < records.Length; i++)
        {
            //Create record
            LeaderboardRecord leaderboardRecord = Instantiate(recordReference, Vector3.zero, Quaternion.identity, container);

            //Set Z pos to zero
            Vector3 recordPosition = leaderboardRecord.transform.localPosition;
            // Zeroes the local z so every row lies in the container's plane.
            recordPosition.z = 0;
            leaderboardRecord.transform.localPosition = recordPosition;

            //Set info
            CreatCharacterScriptableObject character = allCharactersData.FirstOrDefault(c => (int)c.characterNickName == records[i].characterNickName);
            
            //Load from local character if its PLayer's leaderboard data
            Sprite icon = character.icon;
            // The player's row uses the currently selected character's icon rather than the one
            // looked up from its record.
            if (records[i].isPlayer)
                icon = GameManager.instance.currentCharacter.icon;

            //Assign icon
            leaderboardRecord.Set(i + 1, records[i].playerName, records[i].trophy, icon, records[i].isPlayer);

            //Store LocalPlayer for current rank scrolling
            if (records[i].isPlayer)
                playerRecordTransform = leaderboardRecord.GetComponent<RectTransform>();
            
            // Stores the shown rank back on the entry; OnEnable later reads the player's rank from
            // the manager's leaderboard.
            records[i].rank = i + 1;
            recordObjects.Add(leaderboardRecord.gameObject);
        }
    }

    /// <summary>
    /// The first call only creates the list; later calls destroy every row built before and empty
    /// the list.
    /// </summary>
    private void ClearRecords()
    {
        if (recordObjects != null)
        {
            for (int i = 0; i < recordObjects.Count; i++)
            {
                Destroy(recordObjects[i]);
            }

            recordObjects.Clear();
        }
        else
        {
            recordObjects = new List<GameObject>();
        }
    }

    /// <summary>
    /// A public no-argument hook for the scroll view's change event; it reruns the rank box and top
    /// button checks.
    /// </summary>
    public void OnScrollViewChanged()
    {
        //Check Player Rank
        CheckCurrentPlayerRank();
    }

    public void OnCurrentRankSelected()
    {
        MoveToRecord(playerRecordTransform);
    }
    /// <summary>
    /// Stops inertia first so the scroll view does not carry on moving and override the new
    /// position.
    /// </summary>
    public void MoveToRecord(Transform record)
    {
        scrollRect.StopMovement();

        // The world gap between the container and the record, plus selectedRankScrollOffset, is
        // converted into the scroll view's local space. Example: container y 500, record y 200 and
        // offset 50 give world y 350 before conversion.
        Vector2 localPosition = scrollRect.transform.InverseTransformPoint(new Vector3(0, (container.position.y) - record.position.y + selectedRankScrollOffset, 0));
        container.anchoredPosition = localPosition;
    }
    public void MoveToTop()
    {
        scrollRect.StopMovement();

        // Uses the serialized world y for the top and converts it the same way as MoveToRecord.
        Vector2 localPosition = scrollRect.transform.InverseTransformPoint(new Vector3(0, scrollTopPosition, 0));
        container.anchoredPosition = localPosition;
    }
    #endregion Misc Methods
}
