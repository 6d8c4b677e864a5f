/*
 * Runs a daily chest board of three rows of chests, each chest paid for with keys of one
 * character, and refreshes that board on a countdown. OnEnable picks the timeout, and Init then
 * loads or regenerates a five-name character queue. Init also restores each chest's saved state,
 * assigns characters to the nine slots, and decides for each chest whether it is locked, ready or
 * taken. Each chest's OnOpen callback deducts keys, re-evaluates its row, locks same-character
 * chests in the same column of other rows when the balance runs short, and redraws through
 * ChestsStateChecker. Timer counts down from the stored timestamp; on expiry it sets restart and
 * toggles the GameObject, so OnEnable and Init run again and the queue is rotated through
 * GenerateChests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a static instance set in Awake; the real work starts in OnEnable, so every activation of
/// the GameObject rebuilds the board from saved data.
/// </summary>
public class DailyChestPanelController : MonoBehaviour
{

    /// <summary>
    /// Icon on the lock badge, which is the third-from-last child of a chest's child 1, for a chest
    /// that can't be opened yet; unlockSprite replaces it when the chest turns ReadyToOpen.
    /// </summary>
    [SerializeField]
    private Sprite lockSprite;
    [SerializeField]
    private Sprite unlockSprite;
    /// <summary>
    /// goldFrame marks a ready chest on its own Image; notReadyFram is put back when a chest is
    /// taken, locked again by another row, or reset on restart.
    /// </summary>
    [SerializeField]
    private Sprite goldFrame;
    [SerializeField]
    private Sprite notReadyFram;

    /// <summary>
    /// Sprites for the arrow image, which is each chest's last child: done for Taken, ready for
    /// ReadyToOpen, and to-do after a restart reset.
    /// </summary>
    [SerializeField]
    private Sprite doneArrow;
    [SerializeField]
    private Sprite readyArrow;
    [SerializeField]
    private Sprite toDoArrow;

    /// <summary>
    /// Key counters, one per character, filled by UpdateKeys and RefreshKeyDataBase from the stored
    /// key balances.
    /// </summary>
    [SerializeField]
    private TMPro.TMP_Text nyxKeys;
    [SerializeField]
    private TMPro.TMP_Text emmaKeys;
    [SerializeField]
    private TMPro.TMP_Text tyronKeys;
    [SerializeField]
    private TMPro.TMP_Text kiroseKeys;
    [SerializeField]
    private TMPro.TMP_Text pgdKeys;
    /// <summary>
    /// Seconds from the stored timestamp until the board refreshes; Timer adds it with AddSeconds.
    /// It applies from the second activation on, because OnEnable uses 0 the very first time.
    /// </summary>
    [SerializeField] private int dailyChestTimeout = 20;
    [SerializeField] private Text timerText;
    /// <summary>
    /// Delay between Timer ticks; WaitForSecondsRealtime is used, so the countdown keeps running
    /// while Time.timeScale is 0.
    /// </summary>
    [SerializeField] private float checkRateInSec = 0.5f;

    /// <summary>
    /// Three rows of chests. Loops run to line1.Length and index line2 and line3 with the same i,
    /// so those rows must be at least as long. Init assigns characters to indices 0 to 2 of every
    /// row, so each row needs at least three chests.
    /// </summary>
    [SerializeField] private Chest[] line1;
    [SerializeField] private Chest[] line2;
    [SerializeField] private Chest[] line3;
    /// <summary>
    /// chestContainer stays hidden and loading stays shown from OnEnable until the first Timer tick
    /// has waited checkRateInSec.
    /// </summary>
    [SerializeField] private GameObject chestContainer;
    [SerializeField] private GameObject loading;

    [Space]
    public ChestRewardPanel chestRewardPanel;

    /// <summary>
    /// Path under each chest to the object whose Animator has the "isIdle" bool; it is set false
    /// when the chest becomes ready and true when another row locks it again.
    /// </summary>
    private string chestAnimatorRoute = "Flow/ChestObject";

    [SerializeField] private MainMenuUIController mainMenuController;

    /// <summary>
    /// Set in Awake to the last panel that woke, so other code can reach the panel without a
    /// reference.
    /// </summary>
    public static DailyChestPanelController instance;

    /// <summary>
    /// Five character names; their positions decide which slots each name pays for (see Init). The
    /// queue is persisted through SetDailyChestCharacterQueue.
    /// </summary>
    private Queue<CharacterName> characterQueue = new Queue<CharacterName>();

    /// <summary>
    /// Start of the current cycle, parsed from the stored queue data's timeStamp; Timer measures
    /// the countdown from it.
    /// </summary>
    private DateTime startTime;

    /// <summary>
    /// Set by Timer when the countdown ends; it makes the next Init regenerate the queue and reset
    /// all chests, and Init clears it there.
    /// </summary>
    private bool restart = false;
    /// <summary>
    /// Length of the current cycle in seconds. It is 0 on the first activation ever, so the
    /// countdown expires on the first tick and forces a restart; afterwards it is
    /// dailyChestTimeout.
    /// </summary>
    private int currenTimeOut;
    /// <summary>
    /// Awake runs before OnEnable, so instance is already set when Init runs.
    /// </summary>
    private void Awake()
    {
        instance = this; 
    }

    void OnEnable()
    {
        // The "DailyChestFirstTime" flag is 0 only before the first activation; it is set to 1
        // below, so every later activation takes the timeout branch.
        if (PlayerPrefs.GetInt("DailyChestFirstTime", 0) == 1)
        {
            currenTimeOut = dailyChestTimeout;
        }
        else
        {
            currenTimeOut = 0;
            PlayerPrefs.SetInt("DailyChestFirstTime", 1);
        }
        // Init builds the board before the container is hidden; the loading object covers it until
        // the first Timer tick reveals it.
        Init();
        StartCoroutine(Timer());
        chestContainer.SetActive(false);
        loading.SetActive(true);
    }

    /// <summary>
    /// Builds the board. It loads or regenerates the queue, restores saved chest states, assigns
    /// characters, computes each chest's lock state and wires OnOpen, then redraws and starts
    /// Timer. It needs GameManager.instance, its playerPrefsManager and allCharactersData to exist.
    /// </summary>
    void Init()
    {
        UpdateKeys();
        var data = GameManager.instance.playerPrefsManager.GetDailyChestCharacterQueue();
        if (data != null)
        {
            characterQueue = new Queue<CharacterName>(data.queue);
        }
        // With no stored data, or after the timer has ended, GenerateChests creates or rotates the
        // queue and saves it. The data is read again afterwards so that timeStamp below comes from
        // the saved result.
        if (data == null || restart)
        {
            GenerateChests();
            data = GameManager.instance.playerPrefsManager.GetDailyChestCharacterQueue();
        }

        // DateTime.Parse throws FormatException when the stored timeStamp is not a date string;
        // Timer's countdown starts from this value.
        startTime = DateTime.Parse(data.timeStamp);

        // Works on a copy so characterQueue keeps all five names, and Dequeue throws
        // InvalidOperationException when fewer than five are stored. The first name is only
        // logged. The second goes to column 0 of rows 1 and 3, the third to columns 1 and 2 of row
        // 1, the fourth to columns 1 and 2 of row 3, and the fifth to all of row 2.
        Queue<CharacterName> tempCharacterQueue = new Queue<CharacterName>(characterQueue);
        var nonSpecificChar = tempCharacterQueue.Dequeue();
        var charChest = tempCharacterQueue.Dequeue();
        var r1Char = tempCharacterQueue.Dequeue();
        var r2Char = tempCharacterQueue.Dequeue();
        var rewardChar = tempCharacterQueue.Dequeue();
        UnityEngine.Debug.Log(string.Format("CRE : {0}", rewardChar));
        UnityEngine.Debug.Log(string.Format("CR2 : {0}", r2Char));
        UnityEngine.Debug.Log(string.Format("CR1 : {0}", r1Char));
        UnityEngine.Debug.Log(string.Format("CC  : {0}", charChest));
        UnityEngine.Debug.Log(string.Format("NON : {0}", nonSpecificChar));

        // Holds the chest before the current one; the row loops below set it to each chest in
        // turn.
        Chest prevChest = new Chest();
        // Restores saved states in column order and stops at the first line1 chest with no
        // PlayerPrefs entry, so a fresh board keeps the chests' own states. Each entry is the JSON
        // of Chest.ChestImportantData stored under the chest object's name. When line1[i] has an
        // entry, line2[i] and line3[i] are read too, and Enum.Parse throws ArgumentException on an
        // unknown state name.
        for (int i = 0; i < line1.Length; i++)
        {
            if (!PlayerPrefs.HasKey(line1[i].name))
            {
                break;
            }
            else
            {
                var tempData1 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line1[i].name));
                var tempData2 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line2[i].name));
                var tempData3 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line3[i].name));
                line1[i].state = (ChestState)Enum.Parse(typeof(ChestState), tempData1.State);
                line2[i].state = (ChestState)Enum.Parse(typeof(ChestState), tempData2.State);
                line3[i].state = (ChestState)Enum.Parse(typeof(ChestState), tempData3.State);
            }
        }

        // After an expired countdown, each chest's saved entry is deleted and the chest's Init is
        // called. Its frame and arrow are set back to the not-ready look, then its state and
        // target are read from PlayerPrefs as above. restart is cleared first, so the next
        // activation without expiry keeps its saved progress.
        if (restart)
        {
            restart = false;
            for (int i = 0; i < line1.Length; i++)
            {
                PlayerPrefs.DeleteKey(line1[i].name);
                PlayerPrefs.DeleteKey(line2[i].name);
                PlayerPrefs.DeleteKey(line3[i].name);
                line1[i].Init();
                line2[i].Init();
                line3[i].Init();
                line1[i].GetComponent<Image>().sprite = notReadyFram;
                line2[i].GetComponent<Image>().sprite = notReadyFram;
                line3[i].GetComponent<Image>().sprite = notReadyFram;
                line1[i].transform.GetChild(line1[i].transform.childCount - 1).GetComponent<Image>().sprite = toDoArrow;
                line2[i].transform.GetChild(line2[i].transform.childCount - 1).GetComponent<Image>().sprite = toDoArrow;
                line3[i].transform.GetChild(line3[i].transform.childCount - 1).GetComponent<Image>().sprite = toDoArrow;

                var tempData1 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line1[i].name));
                var tempData2 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line2[i].name));
                var tempData3 = JsonUtility.FromJson<Chest.ChestImportantData>(PlayerPrefs.GetString(line3[i].name));
                line1[i].state = (ChestState)Enum.Parse(typeof(ChestState), tempData1.State);
                line2[i].state = (ChestState)Enum.Parse(typeof(ChestState), tempData2.State);
                line3[i].state = (ChestState)Enum.Parse(typeof(ChestState), tempData3.State);
                line1[i].targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), tempData1.TargetCharacter);
                line2[i].targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), tempData2.TargetCharacter);
                line3[i].targetCharacter = (CharacterName)Enum.Parse(typeof(CharacterName), tempData3.TargetCharacter);
            }
        }

        // These assignments run after any target loaded above, so the queue decides every slot's
        // character. For the queue [A,B,C,D,E], row 1 gets B,C,C, row 2 gets E,E,E and row 3 gets
        // B,D,D.
        line2[0].targetCharacter = rewardChar;
        line2[1].targetCharacter = rewardChar;
        line2[2].targetCharacter = rewardChar;

        line1[1].targetCharacter = r1Char;
        line1[2].targetCharacter = r1Char;

        line3[1].targetCharacter = r2Char;
        line3[2].targetCharacter = r2Char;

        line1[0].targetCharacter = charChest;
        line3[0].targetCharacter = charChest;

        // Each pass over a row sets the cost label and key image, wires OnOpen, and decides the
        // chest's starting state.
        foreach (var chest in line1)
        {

            // The foreach variable is a fresh variable per iteration in C# 5 and later, so each
            // callback refers to its own chest. Opening marks the chest Taken and passes the
            // negated key cost to SetCharacterKeyData. It then re-evaluates every chest of the row
            // and redraws all rows.
            chest.OnOpen = () =>
            {
                chest.transform.GetChild(1).gameObject.SetActive(false); //hiding locking info
                chest.transform.GetChild(0).gameObject.SetActive(true); //showing opened chest
                chest.state = ChestState.Taken;
                chest.ChangeChestState(chest.state);
                // A cost of 3 is passed as -3; every affordability check further down reads the
                // balance again through GetCharacterKeyData, after this call.
                GameManager.instance.playerPrefsManager.SetCharacterKeyData(chest.targetCharacter.ToString(), -chest.chestRewards.keyCost);
                chest.GetComponent<Image>().sprite = notReadyFram;
                // A chest after column 0 becomes ReadyToOpen only when it is not taken, the chest
                // before it is taken and its cost fits its character's balance; column 0 needs
                // only the last two. Otherwise the lock icon is shown, but here the state is not
                // set to Lock. Example: column 0 just taken, column 1 costs 2 and its character
                // holds 2 keys, so column 1 turns ready; column 2 stays locked because column 1 is
                // not taken yet.
                for (int i = 0; i < line1.Length; i++)
                {
                    if (i - 1 >= 0)
                    {
                        if ((line1[i].state != ChestState.Taken) && line1[i - 1].state == ChestState.Taken && (line1[i].chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(line1[i].targetCharacter.ToString())))
                        {
                            line1[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                            line1[i].state = ChestState.ReadyToOpen;
                        }
                        else
                        {
                            line1[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                    }
                    else if ((line1[i].state != ChestState.Taken) && line1[i].chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(line1[i].targetCharacter.ToString()))
                    {
                        line1[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                        line1[i].state = ChestState.ReadyToOpen;
                    }
                    else
                    {
                        line1[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                    }

                    // Taken chests show their opened child, hide the lock info and get the done
                    // arrow, then can lock chests in the same column of the other rows.
                    if (line1[i].state == ChestState.Taken)
                    {
                        line1[i].transform.GetChild(0).gameObject.SetActive(true);
                        line1[i].transform.GetChild(1).gameObject.SetActive(false);
                        line1[i].transform.GetChild(line1[i].transform.childCount - 1).GetComponent<Image>().sprite = doneArrow;
                        // When the balance, already paid for this chest, no longer covers their
                        // cost, chests not yet taken in the same column of other rows that use the
                        // same character are locked. For example, 2 keys paying a cost of 1 leave
                        // 1, which still opens the other cost-1 chest. This is what links the
                        // column-0 chests of rows 1 and 3.
                        if (GameManager.instance.playerPrefsManager.GetCharacterKeyData(line1[i].targetCharacter.ToString()) < line2[i].chestRewards.keyCost && line1[i].targetCharacter == line2[i].targetCharacter && line2[i].state != ChestState.Taken)
                        {
                            line2[i].GetComponent<Image>().sprite = notReadyFram;
                            line2[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>().SetBool("isIdle", true);
                            line2[i].state = ChestState.Lock;
                            line2[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                        if (GameManager.instance.playerPrefsManager.GetCharacterKeyData(line1[i].targetCharacter.ToString()) < line3[i].chestRewards.keyCost && line1[i].targetCharacter == line3[i].targetCharacter && line3[i].state != ChestState.Taken)
                        {
                            line3[i].GetComponent<Image>().sprite = notReadyFram;
                            line3[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>().SetBool("isIdle", true);
                            line3[i].state = ChestState.Lock;
                            line3[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                    }
                    else if (line1[i].state == ChestState.ReadyToOpen)
                    {
                        line1[i].transform.GetChild(line1[i].transform.childCount - 1).GetComponent<Image>().sprite = readyArrow;
                        line1[i].GetComponent<Image>().sprite = goldFrame;
                        Animator anim = line1[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>();
                        anim.enabled = true;
                        anim.SetBool("isIdle", false);
                    }
                    // Called for every chest of the row once its state and visuals have been set
                    // here.
                    line1[i].CheckState();
                }
                // Updates the five key labels to the balance after the deduction, then redraws the
                // Taken and ReadyToOpen chests of all three rows, including any that the cross-row
                // checks changed.
                RefreshKeyDataBase();
                ChestsStateChecker();
            };

            // The code relies on this child layout: child 0 is the opened-chest visual, and child
            // 1 is the lock info. The last three children of child 1 are the lock icon, the cost
            // text and the key image, and the chest's own last child is the arrow. This line
            // writes the cost into the text.
            chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 2).GetComponent<TMP_Text>().text = chest.chestRewards.keyCost.ToString();

            // Finds the character whose nickname matches the target. FirstOrDefault gives null
            // when none matches, and the next line then throws NullReferenceException.
            var characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == chest.targetCharacter);
            chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 1).GetComponent<Image>().sprite = characterData.keyImage;

            // Unlike in OnOpen, this first pass also sets the state. A chest not taken becomes
            // ReadyToOpen when the previous chest is taken and its cost fits the balance, and Lock
            // otherwise. A taken chest keeps Taken but still gets the lock icon on its lock info,
            // which ChestsStateChecker hides.
            if (prevChest != null)
            {
                if ((chest.state != ChestState.Taken) && prevChest.state == ChestState.Taken && chest.chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(chest.targetCharacter.ToString()))
                {
                    chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                    chest.state = ChestState.ReadyToOpen;
                }
                else
                {
                    chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                    if (chest.state != ChestState.Taken) chest.state = ChestState.Lock;
                }
            }
            else if ((chest.state != ChestState.Taken) && chest.chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(chest.targetCharacter.ToString()))
            {
                chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                chest.state = ChestState.ReadyToOpen;
            }
            else
            {
                chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                if (chest.state != ChestState.Taken) chest.state = ChestState.Lock;
            }

            prevChest = chest;
        }
        // Resetting to null lets line2's first chest take the affordability-only branch, so the
        // last chest of row 1 does not gate it.
        prevChest = null;

        // Same wiring as row 1, but for row 2; its cross-row checks compare it with rows 1 and 3.
        // With the distinct names GenerateChests picks, row 2's character matches neither row, so
        // those checks can only lock chests when stored names repeat.
        foreach (var chest in line2)
        {
            chest.OnOpen = () =>
            {
                chest.transform.GetChild(1).gameObject.SetActive(false); //hiding locking info
                chest.transform.GetChild(0).gameObject.SetActive(true); //showing opened chest
                chest.state = ChestState.Taken;
                chest.ChangeChestState(chest.state);
                GameManager.instance.playerPrefsManager.SetCharacterKeyData(chest.targetCharacter.ToString(), -chest.chestRewards.keyCost);
                chest.GetComponent<Image>().sprite = notReadyFram;
                // Same row re-evaluation as in the row-1 callback, run over line2.
                for (int i = 0; i < line2.Length; i++)
                {
                    if (i - 1 >= 0)
                    {
                        if ((line2[i].state != ChestState.Taken) && line2[i - 1].state == ChestState.Taken && (line2[i].chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(line2[i].targetCharacter.ToString())))
                        {
                            line2[i].transform.GetChild(1).GetChild(line2[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                            line2[i].state = ChestState.ReadyToOpen;
                        }
                        else
                        {
                            line2[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                    }
                    else if ((line2[i].state != ChestState.Taken) && line2[i].chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(line2[i].targetCharacter.ToString()))
                    {
                        line2[i].transform.GetChild(1).GetChild(line2[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                        line2[i].state = ChestState.ReadyToOpen;
                    }
                    else
                    {
                        line2[i].transform.GetChild(1).GetChild(line2[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                    }

                    if (line2[i].state == ChestState.Taken)
                    {
                        line2[i].transform.GetChild(0).gameObject.SetActive(true);
                        line2[i].transform.GetChild(1).gameObject.SetActive(false);
                        line2[i].transform.GetChild(line2[i].transform.childCount - 1).GetComponent<Image>().sprite = doneArrow;
                        // Same rule as in the row-1 callback, with row 2 as the row just opened.
                        if (GameManager.instance.playerPrefsManager.GetCharacterKeyData(line2[i].targetCharacter.ToString()) < line1[i].chestRewards.keyCost && line2[i].targetCharacter == line1[i].targetCharacter && line1[i].state != ChestState.Taken)
                        {
                            line1[i].GetComponent<Image>().sprite = notReadyFram;
                            line1[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>().SetBool("isIdle", true);
                            line1[i].state = ChestState.Lock;
                            line1[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                        if (GameManager.instance.playerPrefsManager.GetCharacterKeyData(line2[i].targetCharacter.ToString()) < line3[i].chestRewards.keyCost && line2[i].targetCharacter == line3[i].targetCharacter && line3[i].state != ChestState.Taken)
                        {
                            line3[i].GetComponent<Image>().sprite = notReadyFram;
                            line3[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>().SetBool("isIdle", true);
                            line3[i].state = ChestState.Lock;
                            line3[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                    }
                    else if (line2[i].state == ChestState.ReadyToOpen)
                    {
                        line2[i].transform.GetChild(line2[i].transform.childCount - 1).GetComponent<Image>().sprite = readyArrow;
                        line2[i].GetComponent<Image>().sprite = goldFrame;
                        Animator anim = line2[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>();
                        anim.enabled = true;
                        anim.SetBool("isIdle", false);
                    }
                    line2[i].CheckState();
                }
                RefreshKeyDataBase();
                ChestsStateChecker();
            };
            chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 2).GetComponent<TMP_Text>().text = chest.chestRewards.keyCost.ToString();

            var characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == chest.targetCharacter);
            chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 1).GetComponent<Image>().sprite = characterData.keyImage;

            if (prevChest != null)
            {
                if ((chest.state != ChestState.Taken) && prevChest.state == ChestState.Taken && chest.chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(chest.targetCharacter.ToString()))
                {
                    chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                    chest.state = ChestState.ReadyToOpen;
                }
                else
                {
                    chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                    if (chest.state != ChestState.Taken) chest.state = ChestState.Lock;
                }
            }
            else if ((chest.state != ChestState.Taken) && chest.chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(chest.targetCharacter.ToString()))
            {
                chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                chest.state = ChestState.ReadyToOpen;
            }
            else
            {
                chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                if (chest.state != ChestState.Taken) chest.state = ChestState.Lock;
            }

            prevChest = chest;
        }
        // Reset again so line3's first chest is not gated by row 2's last chest.
        prevChest = null;

        // Row 3's column 0 shares the second queue name with row 1's column 0, so opening one of
        // them can lock the other through the checks in its callback.
        foreach (var chest in line3)
        {
            chest.OnOpen = () =>
            {
                chest.transform.GetChild(1).gameObject.SetActive(false); //hiding locking info
                chest.transform.GetChild(0).gameObject.SetActive(true); //showing opened chest
                chest.state = ChestState.Taken;
                chest.ChangeChestState(chest.state);
                GameManager.instance.playerPrefsManager.SetCharacterKeyData(chest.targetCharacter.ToString(), -chest.chestRewards.keyCost);
                chest.GetComponent<Image>().sprite = notReadyFram;
                // Same row re-evaluation as in the row-1 callback, run over line3.
                for (int i = 0; i < line3.Length; i++)
                {
                    if (i - 1 >= 0)
                    {
                        if ((line3[i].state != ChestState.Taken) && line3[i - 1].state == ChestState.Taken && (line3[i].chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(line3[i].targetCharacter.ToString())))
                        {
                            line3[i].transform.GetChild(1).GetChild(line3[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                            line3[i].state = ChestState.ReadyToOpen;
                        }
                        else
                        {
                            line3[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                    }
                    else if ((line3[i].state != ChestState.Taken) && line3[i].chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(line3[i].targetCharacter.ToString()))
                    {
                        line3[i].transform.GetChild(1).GetChild(line3[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                        line3[i].state = ChestState.ReadyToOpen;
                    }
                    else
                    {
                        line3[i].transform.GetChild(1).GetChild(line3[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                    }

                    if (line3[i].state == ChestState.Taken)
                    {
                        line3[i].transform.GetChild(0).gameObject.SetActive(true);
                        line3[i].transform.GetChild(1).gameObject.SetActive(false);
                        line3[i].transform.GetChild(line3[i].transform.childCount - 1).GetComponent<Image>().sprite = doneArrow;
                        if (GameManager.instance.playerPrefsManager.GetCharacterKeyData(line3[i].targetCharacter.ToString()) < line2[i].chestRewards.keyCost && line3[i].targetCharacter == line2[i].targetCharacter && line2[i].state != ChestState.Taken)
                        {
                            line2[i].GetComponent<Image>().sprite = notReadyFram;
                            line2[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>().SetBool("isIdle", true);
                            line2[i].state = ChestState.Lock;
                            line2[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                        // Example: the shared character holds 3 keys and both column-0 chests cost
                        // 2. Opening row 3's chest leaves 1, which is below 2, so row 1's column-0
                        // chest goes to Lock with the not-ready frame and the idle animation.
                        if (GameManager.instance.playerPrefsManager.GetCharacterKeyData(line3[i].targetCharacter.ToString()) < line1[i].chestRewards.keyCost && line3[i].targetCharacter == line1[i].targetCharacter && line1[i].state != ChestState.Taken)
                        {
                            line1[i].GetComponent<Image>().sprite = notReadyFram;
                            line1[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>().SetBool("isIdle", true);
                            line1[i].state = ChestState.Lock;
                            line1[i].transform.GetChild(1).GetChild(line1[i].transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                        }
                    }
                    else if (line3[i].state == ChestState.ReadyToOpen)
                    {
                        line3[i].transform.GetChild(line3[i].transform.childCount - 1).GetComponent<Image>().sprite = readyArrow;
                        line3[i].GetComponent<Image>().sprite = goldFrame;
                        Animator anim = line3[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>();
                        anim.enabled = true;
                        anim.SetBool("isIdle", false);
                    }
                    line3[i].CheckState();
                }
                RefreshKeyDataBase();
                ChestsStateChecker();
            };
            chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 2).GetComponent<TMP_Text>().text = chest.chestRewards.keyCost.ToString();

            var characterData = GameManager.instance.allCharactersData.characters.FirstOrDefault(c => c.characterNickName == chest.targetCharacter);
            chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 1).GetComponent<Image>().sprite = characterData.keyImage;

            if (prevChest != null)
            {
                if ((chest.state != ChestState.Taken) && prevChest.state == ChestState.Taken && chest.chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(chest.targetCharacter.ToString()))
                {
                    chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                    chest.state = ChestState.ReadyToOpen;
                }
                else
                {
                    chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                    if (chest.state != ChestState.Taken) chest.state = ChestState.Lock;
                }
            }
            else if ((chest.state != ChestState.Taken) && chest.chestRewards.keyCost <= GameManager.instance.playerPrefsManager.GetCharacterKeyData(chest.targetCharacter.ToString()))
            {
                chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = unlockSprite;
                chest.state = ChestState.ReadyToOpen;
            }
            else
            {
                chest.transform.GetChild(1).GetChild(chest.transform.GetChild(1).childCount - 3).GetComponent<Image>().sprite = lockSprite;
                if (chest.state != ChestState.Taken) chest.state = ChestState.Lock;
            }

            prevChest = chest;
        }

        // Draws the states decided above, then starts a countdown.
        ChestsStateChecker();
        StartCoroutine(Timer());
    }

    /// <summary>
    /// Redraws only the Taken and ReadyToOpen chests of the three rows, column by column. Lock
    /// chests keep the visuals they already have, which is why the OnOpen callbacks set lock
    /// visuals themselves.
    /// </summary>
    private void ChestsStateChecker(bool initialization = true)
    {
        for (int i = 0; i < line1.Length; i++)
        {
            if (line1[i].state == ChestState.Taken)
            {
                line1[i].transform.GetChild(0).gameObject.SetActive(true);
                line1[i].transform.GetChild(1).gameObject.SetActive(false);
                line1[i].transform.GetChild(line1[i].transform.childCount - 1).GetComponent<Image>().sprite = doneArrow;
            }
            else if (line1[i].state == ChestState.ReadyToOpen)
            {
                line1[i].transform.GetChild(line1[i].transform.childCount - 1).GetComponent<Image>().sprite = readyArrow;
                line1[i].GetComponent<Image>().sprite = goldFrame;
                Animator anim = line1[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>();
                anim.enabled = true;
                anim.SetBool("isIdle", false);
            }

            if (line2[i].state == ChestState.Taken)
            {
                line2[i].transform.GetChild(0).gameObject.SetActive(true);
                line2[i].transform.GetChild(1).gameObject.SetActive(false);
                line2[i].transform.GetChild(line2[i].transform.childCount - 1).GetComponent<Image>().sprite = doneArrow;
            }
            else if (line2[i].state == ChestState.ReadyToOpen)
            {
                line2[i].transform.GetChild(line2[i].transform.childCount - 1).GetComponent<Image>().sprite = readyArrow;
                line2[i].GetComponent<Image>().sprite = goldFrame;
                Animator anim = line2[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>();
                anim.enabled = true;
                anim.SetBool("isIdle", false);
            }

            if (line3[i].state == ChestState.Taken)
            {
                line3[i].transform.GetChild(0).gameObject.SetActive(true);
                line3[i].transform.GetChild(1).gameObject.SetActive(false);
                line3[i].transform.GetChild(line3[i].transform.childCount - 1).GetComponent<Image>().sprite = doneArrow;
            }
            else if (line3[i].state == ChestState.ReadyToOpen)
            {
                line3[i].transform.GetChild(line3[i].transform.childCount - 1).GetComponent<Image>().sprite = readyArrow;
                line3[i].GetComponent<Image>().sprite = goldFrame;
                Animator anim = line3[i].transform.Find(chestAnimatorRoute).gameObject.GetComponent<Animator>();
                anim.enabled = true;
                anim.SetBool("isIdle", false);    
            }

        }
    }

    /// <summary>
    /// Writes each character's stored key balance into its label; Init calls it first.
    /// </summary>
    public void UpdateKeys()
    {
        nyxKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Nyx.ToString()).ToString();
        emmaKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Emma.ToString()).ToString();
        tyronKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Tyron.ToString()).ToString();
        kiroseKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Kirose.ToString()).ToString();
        pgdKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.PGD1400.ToString()).ToString();
    }

    /// <summary>
    /// Writes the same five labels as UpdateKeys, passing 0 as a second argument to
    /// GetCharacterKeyData. The OnOpen callbacks call it after the deduction.
    /// </summary>
    void RefreshKeyDataBase()
    {
        nyxKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Nyx.ToString(), 0).ToString();
        emmaKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Emma.ToString(), 0).ToString();
        tyronKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Tyron.ToString(), 0).ToString();
        kiroseKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.Kirose.ToString(), 0).ToString();
        pgdKeys.text = GameManager.instance.playerPrefsManager.GetCharacterKeyData(CharacterName.PGD1400.ToString(), 0).ToString();
    }

    /// <summary>
    /// Creates or rotates the stored queue. When none is stored or it is empty, it draws five
    /// distinct characters; otherwise it moves the first name to the end. For example, [A,B,C,D,E]
    /// becomes [B,C,D,E,A], so each slot group gets the next name. Either way the result is saved,
    /// and Init reads it back.
    /// </summary>
    public void GenerateChests()
    {
        var data = GameManager.instance.playerPrefsManager.GetDailyChestCharacterQueue();
        if (data != null && data.queue != null)
        {
            characterQueue = new Queue<CharacterName>(data.queue);
        }
        else
        {
            characterQueue = new Queue<CharacterName>();
        }
        
        if (characterQueue.Count == 0)
        {
            // Copies the list so removing picks leaves the shared character list unchanged.
            // Random.Range with ints excludes its upper bound, so rnd is always a valid index, and
            // removing each pick keeps the five names distinct. With fewer than five characters, a
            // later Range(0, 0) returns 0 and the indexing throws ArgumentOutOfRangeException.
            List<CreatCharacterScriptableObject> allCharacterNames =
                new List<CreatCharacterScriptableObject>(GameManager.instance.allCharactersData.characters);
            for (int i = 0; i < 5; i++)
            {
                var rnd = UnityEngine.Random.Range(0, allCharacterNames.Count());
                characterQueue.Enqueue(allCharacterNames[rnd].characterNickName);
                allCharacterNames.Remove(allCharacterNames[rnd]);
            }
            GameManager.instance.playerPrefsManager.SetDailyChestCharacterQueue(characterQueue);
        }
        else
        {
            var dequeued = characterQueue.Dequeue();
            characterQueue.Enqueue(dequeued);
            GameManager.instance.playerPrefsManager.SetDailyChestCharacterQueue(characterQueue);
        }
    }

    /// <summary>
    /// One countdown tick. It computes the time left, shows it, waits checkRateInSec in real time
    /// and reveals the board after the first wait. It then either restarts the board or starts
    /// itself again for the next tick.
    /// </summary>
    private IEnumerator Timer()
    {
        // Time left is startTime plus currenTimeOut minus the current UTC time. For a start of
        // 10:00:00, a 20 s timeout and a current time of 10:00:05, this gives 15 s, shown as
        // 00:00:15.
        var timeSpan = startTime.AddSeconds(currenTimeOut).Subtract(DateTime.UtcNow);
        timerText.text = "Refresh in " + timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
        yield return new WaitForSecondsRealtime(checkRateInSec);
        // The board stays behind the loading object until one wait has passed.
        if (!chestContainer.activeSelf)
        {
            chestContainer.SetActive(true);
            loading.SetActive(false);
        }
        // The check uses the span computed before the wait. On expiry every coroutine stops and
        // restart is set; turning the GameObject off and on then runs OnEnable again, which calls
        // Init with restart true.
        if (timeSpan.TotalSeconds <= 0)
        {
            StopAllCoroutines();
            restart = true;
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
        else
        {
            // Each tick starts the next one as a new coroutine instead of looping inside this one.
            StartCoroutine(Timer());
        }
    }

    /// <summary>
    /// Has no body; Unity still stops this behaviour's coroutines when the GameObject is
    /// deactivated.
    /// </summary>
    void OnDisable()
    {
    }
}
