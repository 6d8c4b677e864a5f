/*
 * Applies the pending match rewards that GameManager holds and animates them when the menu is
 * enabled. OnEnable handles XP, coins and trophies in turn. A pending gain is passed to storage
 * and its field is zeroed, so a later enable does not pay it again. A loader coroutine then spawns
 * pooled icons that fly along a RectTransform path, and each icon adds a share of the total to the
 * menu or the trophy slider when it lands. With nothing pending, the displays are only refreshed
 * from stored values.
 */
using System.Collections;
using UnityEngine;

public class Rewarder : MonoBehaviour
{
    public GameObject trophy;
    public GameObject coin;
    public GameObject xp;
    public Transform parent;
    private MainMenuUIController _mainMenuUiController;
    private TrophySliderUiController _trophySliderUiController;
    public RectTransform[] xpPoses;
    public RectTransform[] coinPoses;
    public RectTransform[] trophyPoses;
    [SerializeField] private AudioClip xpCoinGain;
    /// <summary>
    /// When set, Update grants 60 XP through the same path as a match reward and then clears
    /// itself, so it fires once each time it is switched on.
    /// </summary>
    public bool ff;
    private void OnEnable()
    {
        _mainMenuUiController = FindObjectOfType<MainMenuUIController>();
        _trophySliderUiController = FindObjectOfType<TrophySliderUiController>();
        // The reward is passed to Xp storage before the flight starts; the icon callbacks then
        // raise the level display piece by piece.
        if (GameManager.instance.xpReward > 0)
        {
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Xp, GameManager.instance.xpReward);
            StartCoroutine(XpLoader(GameManager.instance.xpReward, xp, xpPoses));
            GameManager.instance.xpReward = 0;
        }
        else
        {
            // With no pending XP, lastXp and the level display are synced directly to the stored
            // Xp without animation.
            GameManager.instance.lastXp = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Xp, 0);
            _mainMenuUiController.LvlSetter(GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Xp, 0), false);
        }
        if (GameManager.instance.coinReward > 0)
        {
            // UpdateCurrency runs before the coin reward is passed to storage, and
            // UpdateCoinStepByStep later adds the reward as the icons land.
            _mainMenuUiController.UpdateCurrency();
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Coin, GameManager.instance.coinReward);
            StartCoroutine(CoinLoader(GameManager.instance.coinReward, coin, coinPoses));
            GameManager.instance.coinReward = 0;
        }
        else
        {
            _mainMenuUiController.UpdateCurrency();
        }
        if (GameManager.instance.trophyReward != 0)
        {
            // The trophy total is clamped at zero: 10 stored with a reward of -17 gives -7, which
            // is saved as 0.
            var trophies = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy,0);
            trophies += GameManager.instance.trophyReward;
            if (trophies < 0)
            {
                trophies = 0;
            }
            // The slider starts from the total before the reward: the flying trophies add a gain to it.
            _trophySliderUiController.Init();
            PlayerPrefs.SetInt(PlayerPrefsKeys.Trophy.ToString(), trophies);
            // Only gains fly icons. For a loss, Init runs a second time after the clamped total is
            // saved.
            if (GameManager.instance.trophyReward > 0)
            {
                StartCoroutine(TrophyLoader(GameManager.instance.trophyReward, trophy, trophyPoses));
            }
            else
                _trophySliderUiController.Init();
            GameManager.instance.trophyReward = 0;
            // The return skips the final Init, which covers the case of no trophy change.
            return;
        }
        _trophySliderUiController.Init();
    }
    private void Update()
    {
        if (ff)
        {
            GameManager.instance.xpReward = 60;
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Xp,GameManager.instance.xpReward);
            StartCoroutine(XpLoader(GameManager.instance.xpReward, xp, xpPoses));
            ff = false;
        }
    }
    /// <summary>
    /// Splits count into flying icons; each icon adds factor on arrival and the last adds the
    /// rest. For count 20, factor is 3 and 20 / 3 = 6 icons: five add 3 and the last 5, 20 in all.
    /// </summary>
    private IEnumerator XpLoader(int count,GameObject obj,RectTransform[] poses)
    {
        var wait = new WaitForSeconds(0.1f);
        var amount = 0;
        var factor = 0;
        // For a count of 6 or more, factor is count / 6 and the icon count is count / factor,
        // which always falls between 6 and 11. Below 6, a single icon carries the whole count.
        if (count >= 6)
        {
            amount = count / (count / 6);
            factor = count / 6;
        }
        else
        {
            amount = count / (count/1);
            factor = count / 1;
        }
        for (int i = 0; i < amount; i++)
        {
            var pooled = GameManager.instance.poolManager.CheckPool(obj);
            var icon = pooled.gameObject.GetComponent<CurveMovementOnAPath>();
            icon.transform.SetParent(parent);
            icon.poses = poses;
            // A copy of i, because the lambda runs later, when the icon lands, and would otherwise
            // see the loop variable's final value.
            var currentI = i;
            icon.onCompeleteAction = () =>
            {
                AudioController.instance.PlaySfx(xpCoinGain);
                // Every icon except the last adds factor. The last adds count - factor * currentI,
                // the remainder, so the pieces always sum to count.
                if (currentI < amount - 1)
                {
                    _mainMenuUiController.LvlSetter(factor,true);
                }
                else
                {
                    _mainMenuUiController.LvlSetter(count - factor * currentI,true);
                }
                icon.gameObject.SetActive(false);
            };
            // Each icon starts at the first path point and is reset to its own scale before Move
            // starts its flight.
            icon.GetComponent<RectTransform>().position = poses[0].position;
            icon.transform.localScale = icon.scale;
            icon.gameObject.SetActive(true);
            icon.Move();
            // A new icon leaves every 0.1 seconds.
            yield return wait;
        }

    }
    /// <summary>
    /// Uses the same split as XpLoader. For example, 50 coins gives a factor of 8 and 6 icons: five
    /// add 8 and the last adds 10.
    /// </summary>
    private IEnumerator CoinLoader(int count, GameObject obj, RectTransform[] poses)
    {
        var wait = new WaitForSeconds(0.1f);
        var amount = 0;
        var factor = 0;
        if (count >= 6)
        {
            amount = count / (count / 6);
            factor = count / 6;
        }
        else
        {
            amount = 1;
            factor = count;
        }
        for (int i = 0; i < amount; i++)
        {
            var pooled = GameManager.instance.poolManager.CheckPool(obj);
            var icon = pooled.gameObject.GetComponent<CurveMovementOnAPath>();
            icon.transform.SetParent(parent);
            icon.poses = poses;
            var currentI = i;
            icon.onCompeleteAction = () =>
            {
                AudioController.instance.PlaySfx(xpCoinGain);
                if (currentI < amount - 1)
                {
                    _mainMenuUiController.UpdateCoinStepByStep(factor);
                }
                else
                {
                    _mainMenuUiController.UpdateCoinStepByStep(count - factor * currentI);
                }
                icon.gameObject.SetActive(false);
            };
            icon.GetComponent<RectTransform>().position = poses[0].position;
            icon.transform.localScale = icon.scale;
            icon.gameObject.SetActive(true);
            icon.Move();
            yield return wait;
        }
    }
    /// <summary>
    /// Uses the same split for trophies, feeding the slider and playing no sound. For example, 23
    /// gives a factor of 3 and 7 icons: six add 3 and the last adds 5.
    /// </summary>
    private IEnumerator TrophyLoader(int count, GameObject obj, RectTransform[] poses)
    {
        var wait = new WaitForSeconds(0.1f);
        var amount = 0;
        var factor = 0;
        if (count >= 6)
        {
            amount = count / (count / 6);
            factor = count / 6;
        }
        else
        {
            amount = 1;
            factor = count;
        }
        for (int i = 0; i < amount; i++)
        {
            var pooled = GameManager.instance.poolManager.CheckPool(obj);
            var icon = pooled.gameObject.GetComponent<CurveMovementOnAPath>();
            icon.transform.SetParent(parent);
            icon.poses = poses;
            var currentI = i;
            icon.onCompeleteAction = () =>
            {
                if (currentI < amount - 1)
                {
                    _trophySliderUiController.Increase(factor);
                }
                else
                {
                    _trophySliderUiController.Increase(count - factor * currentI);
                }
                icon.gameObject.SetActive(false);
            };
            icon.GetComponent<RectTransform>().position = poses[0].position;
            icon.transform.localScale = icon.scale;
            icon.gameObject.SetActive(true);
            icon.Move();
            yield return wait;
        }
    }

}
