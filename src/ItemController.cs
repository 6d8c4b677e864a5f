/*
 * Runs the in-match item buttons. At start it reads the owned counts from GameManager.itemInUse,
 * where -1 means none, and fills the first inactive slots with a sprite, label, count and click
 * handler. A press spends one item, saves the new count, updates or hides its slot, raises the
 * start event and begins a timer that raises the completion event. The label text set here is also
 * how a press finds its slot again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemController : MonoBehaviour
{
    public static ItemController instance;

    /// <summary>
    /// onShieldItem fires when a shield is used and compeleteShieldItem after the character's
    /// shieldTime; the goal blocker events follow the same pattern for each side.
    /// </summary>
    public ONAction onShieldItem, compeleteShieldItem;
    public ONAction onGoalBlockerItem, onRightGoalBlockerItem, compeleteGoalBlocker, compeleteRightGoalBlocker;

    [SerializeField]
    Transform[] itemSlot;

    [SerializeField] GameObject leftGoalBlockerCollider, rightGoalBlockerCollider;

    [SerializeField] Sprite shield, goalKeeper;
    [SerializeField] AudioClip shieldSfx, goalBlockerSfx;
    EnemyAI ai;

    public delegate void ONAction();

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Init();
    }

    void Init()
    {
        // Every slot is hidden first, because an inactive slot is what FindAndSetFreeSlot treats
        // as free.
        foreach (Transform item in itemSlot)
        {
            item.gameObject.SetActive(false);
        }

        //set items in slots

        if (GameManager.instance.itemInUse.shield != -1)
        {
            // The shield is placed before the goal blocker, so it takes the first slot when both
            // are owned.
            FindAndSetFreeSlot("Shield", GameManager.instance.itemInUse.shield, new System.Action(() =>
            {
                OnShieldItemPress();
            }), shield);
        }

        if (GameManager.instance.itemInUse.goalBlocker != -1)
        {
            FindAndSetFreeSlot("GoalBlocker", GameManager.instance.itemInUse.goalBlocker, new System.Action(() =>
            {
                OnGoalBlockerItemPress();
            }), goalKeeper);
        }
        

        // Passing true also finds an inactive EnemyAI, whose character supplies the right
        // blocker's time.
        ai = FindObjectOfType<EnemyAI>(true);
    }

    /// <summary>
    /// Child 0 holds the name label and child 1 the count. If no slot is inactive, the item gets no
    /// button.
    /// </summary>
    void FindAndSetFreeSlot(string itemName, int itemCount, System.Action onClick, Sprite sprite)
    {
        foreach (Transform item in itemSlot)
        {
            //find next free space
            if (item.gameObject.activeInHierarchy == false)
            {
                item.GetComponent<Image>().sprite = sprite;
                item.GetChild(0).GetComponent<TMP_Text>().text = itemName;
                item.GetChild(1).GetComponent<TMP_Text>().text = itemCount.ToString();
                item.GetComponent<Button>().onClick.AddListener(() => { onClick?.Invoke(); });
                item.gameObject.SetActive(true);
                return;
            }
        }
    }

    public void OnShieldItemPress()
    {
        // A count of 0 or -1, or a paused game, ignores the press.
        if (GameManager.instance.itemInUse.shield <= 0 || GameManager.instance.pause) { return; }

        AudioController.instance.PlaySfx(shieldSfx);
        GameManager.instance.playerPrefsManager.GetDailyQuests();

        // A count that would drop to 0 is saved as -1: 1 becomes -1 and the slot is hidden, while
        // 3 becomes 2 and the slot stays with label 2.
        GameManager.instance.itemInUse = new GameManager.ItemInUse()
        {
            shield = GameManager.instance.itemInUse.shield - 1 == 0 ? -1 : GameManager.instance.itemInUse.shield - 1,
            goalBlocker = GameManager.instance.itemInUse.goalBlocker
        };

        int count = GameManager.instance.itemInUse.shield == -1 ? 0 : GameManager.instance.itemInUse.shield;

        foreach (Transform item in itemSlot)
        {
            // The slot is found by the label text "Shield" that Init gave it.
            if (item.GetChild(0).GetComponent<TMP_Text>().text == "Shield")
            {
                item.GetChild(1).GetComponent<TMP_Text>().text = count.ToString();
                if (GameManager.instance.itemInUse.shield > 0)
                    break;

                item.gameObject.SetActive(false);

                break;

            }
        }

        onShieldItem?.Invoke();
        StartCoroutine(ShieldWaiter());
    }

    public void OnGoalBlockerItemPress()
    {
        if (GameManager.instance.itemInUse.goalBlocker <= 0 || GameManager.instance.pause) { return; }

        AudioController.instance.PlaySfx(goalBlockerSfx);

        GameManager.instance.playerPrefsManager.GetDailyQuests();

        GameManager.instance.itemInUse = new GameManager.ItemInUse()
        {
            shield = GameManager.instance.itemInUse.shield,
            goalBlocker = GameManager.instance.itemInUse.goalBlocker - 1 == 0 ? -1 : GameManager.instance.itemInUse.goalBlocker - 1
        };

        int count = GameManager.instance.itemInUse.goalBlocker == -1 ? 0 : GameManager.instance.itemInUse.goalBlocker;

        foreach (Transform item in itemSlot)
        {
            //find by items name
            if (item.GetChild(0).GetComponent<TMP_Text>().text == "GoalBlocker")
            {
                item.GetChild(1).GetComponent<TMP_Text>().text = count.ToString();
                if (GameManager.instance.itemInUse.goalBlocker > 0)
                    break;

                item.gameObject.SetActive(false);

                break;
            }
        }

        //Collider
        leftGoalBlockerCollider.SetActive(true);

        onGoalBlockerItem?.Invoke();


        //Timer for Collider
        StartCoroutine(GoalBlockerWaiter(leftGoalBlockerCollider, GameManager.instance.currentCharacter));

    }

    /// <summary>
    /// Opens the right blocker for the AI without checking or changing the saved item counts, timed
    /// by the AI character's goalBlockerTime.
    /// </summary>
    public void UseRightGoalBlocker()
    {
        rightGoalBlockerCollider.SetActive(true);

        onRightGoalBlockerItem?.Invoke();

        //Timer for Collider

        StartCoroutine(GoalBlockerWaiter(rightGoalBlockerCollider, ai.myCharacter.characterScriptableCharacterData));
    }

    System.Collections.IEnumerator GoalBlockerWaiter(GameObject goalBlockerCollider, CreatCharacterScriptableObject character)
    {
        // WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(character.goalBlockerTime);
        // The collider is closed through its Animator's Close trigger rather than being
        // deactivated here.
        goalBlockerCollider.GetComponent<Animator>().SetTrigger("Close");

        // Each blocker raises its own completion event.
        if (goalBlockerCollider == rightGoalBlockerCollider)
            compeleteRightGoalBlocker?.Invoke();
        else
            compeleteGoalBlocker?.Invoke();
    }

    System.Collections.IEnumerator ShieldWaiter()
    {
        yield return new WaitForSeconds(GameManager.instance.currentCharacter.shieldTime);
        compeleteShieldItem?.Invoke();
    }
}
