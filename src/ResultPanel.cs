/*
 * Builds the end-of-match result screen and records the match outcome. Enabling the panel hides
 * the main content, disables touch through TouchDeactivatorPanel, saves a new goal record, fills
 * both names, stops camera shake and starts a coroutine that loads both Spine skins before showing
 * the content. Init is called with the two scores and treats the left score as the player's. It
 * reports quest events, takes the win, lose or draw branch and writes streaks, stars and stats
 * through the playerPrefsManager. Coin and trophy amounts are left in GameManager.coinReward and
 * trophyReward, and Rewarder applies them when it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour
{
    [SerializeField] private TMP_Text rightPoint;
    [SerializeField] private TMP_Text leftPoint;
    [SerializeField] private TMP_Text coinReward;
    [SerializeField] private TMP_Text trophyReward;
    [SerializeField] private TMP_Text keyReward;
    [SerializeField] private Image TittelBG;
    [SerializeField] private Sprite tittelBG_win;
    [SerializeField] private Sprite tittelBG_lose;
    [SerializeField] private TMP_Text tittel;
    private Animator _animator;
    private Material _panelBGMat;
    [SerializeField] private CinemachineVirtualCamera _virtualCamera;
    private CinemachineBasicMultiChannelPerlin _virtualCameraNoise;
    [SerializeField] private Sprite[] characterKeys;
    [SerializeField] private Image keyAvatar;
    // SPINE ANIMATIONS
    [SerializeField] private SkeletonMecanim opponent;
    [SerializeField] private SkeletonMecanim player;
    [SerializeField] private TMP_Text playerName;
    [SerializeField] private TMP_Text opponentName;
    [SerializeField] private AudioClip loseSfx;
    [SerializeField] private AudioClip winSfx;
    [SerializeField] private AudioClip draw;
    [SerializeField] private GameObject mainPanel;
    /// <summary>
    /// Cached once so that OnEnable and CameraShake can set the noise gain, and Init can tint the
    /// blur color and play the result animations.
    /// </summary>
    private void Awake()
    {
        _virtualCameraNoise = _virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        _panelBGMat = GetComponent<Image>().material;
        _animator = GetComponent<Animator>();
    }
    private void OnEnable()
    {
        // The main content stays hidden until SkinLoaderTimer has assigned and initialized both
        // skeletons.
        mainPanel.SetActive(false);
        TouchDeactivatorPanel.instance.Deactivate();
        FindObjectOfType<EnemyAI>();
        // record the score
        if (ScoreManager.instance.leftScore > GameManager.instance.playerPrefsManager.GetGoalRecord())
        {
            GameManager.instance.playerPrefsManager.SetGoalRecord(ScoreManager.instance.leftScore);
        }
        // players and opponents name
        playerName.text = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, "");
        opponentName.text = GameManager.instance.opponentName;
        // A gain of 0 stops any shake left on the virtual camera; CameraShake sets a new gain
        // later.
        _virtualCameraNoise.m_AmplitudeGain = 0f;
        // loading skin
        StartCoroutine(SkinLoaderTimer());
    }
    IEnumerator SkinLoaderTimer()
    {
        // loading skins
        player.skeletonDataAsset = GameManager.instance.currentCharacter.characterAsset;
        // When both sides use a skin with the same name, the opponent gets its alternativeSkinKey
        // instead of its mainSkinKey.
        if (GameManager.instance.playerSkinDetails.skinName == GameManager.instance.OpponentSkinDetails.skinName)
        {
            opponent.skeletonDataAsset = GameManager.instance.opponentCharacter.characterAsset;
            opponent.initialSkinName = GameManager.instance.OpponentSkinDetails.alternativeSkinKey;
        }
        else
        {
            opponent.skeletonDataAsset = GameManager.instance.opponentCharacter.characterAsset;
            opponent.initialSkinName = GameManager.instance.OpponentSkinDetails.mainSkinKey;
        }
        var playerSkin = GameManager.instance.playerSkinDetails.mainSkinKey;
        // An empty main skin key falls back to the skin name "ch-0".
        player.initialSkinName = playerSkin == string.Empty ? "ch-0" : playerSkin;
        // Initialize(true) runs after the data asset and initial skin are assigned, so the
        // skeletons are rebuilt with these values.
        opponent.Initialize(true);
        player.Initialize(true);
        // The content panel is shown only after this frame ends, once both skeletons were
        // initialized.
        yield return new WaitForEndOfFrame();
        mainPanel.SetActive(true);
    }
    /// <summary>
    /// right is the opponent's score and left is the player's. Left above right is a win, right
    /// above left is a loss, and equal scores are a draw; win holds -1, 1 or 0 for those cases.
    /// </summary>
    public void Init(float right, float left)
    {
        var data = GameManager.instance.playerPrefsManager.GetDailyQuests();
        var win = 0;


        // Each daily mission is checked once per match. Jump missions fire only when this match's
        // jump count reaches the mission amount, and they report that amount: 12 jumps against a
        // mission of 10 reports 10. PlayGame missions always report 1.
        foreach (var item in data.missions)
        {
            if (item.eventName == QuestsEvenetName.Jump)
            {
                Debug.Log(item.amount);
                if (GameManager.instance._jumpCounterInOnGame >= item.amount)
                {
                    var eventData = new QuestsEvent.EventData
                    {
                        EvenetName = QuestsEvenetName.Jump,
                        EventType = GameManager.instance.currentCharacter.characterNickName,
                        amount = item.amount
                    };
                    GameManager.instance.questsEvent.CheckEvent(eventData);
                }
            }
            else if (item.eventName == QuestsEvenetName.PlayGame)
            {
                // A PlayGame mission tagged Defult is reported as Defult; any other PlayGame
                // mission is reported for the current character.
                if (item.eventType == CharacterName.Defult)
                {
                    var eventData = new QuestsEvent.EventData
                    {
                        EvenetName = QuestsEvenetName.PlayGame,
                        EventType = CharacterName.Defult,
                        amount = 1
                    };
                    GameManager.instance.questsEvent.CheckEvent(eventData);
                }
                else
                {
                    var eventData = new QuestsEvent.EventData
                    {
                        EvenetName = QuestsEvenetName.PlayGame,
                        EventType = GameManager.instance.currentCharacter.characterNickName,
                        amount = 1
                    };
                    GameManager.instance.questsEvent.CheckEvent(eventData);
                }
            }
        }

        // Reset after the missions are checked so that the next match counts jumps from zero.
        GameManager.instance._jumpCounterInOnGame = 0;

        // tutorial 


        if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Games, 0) == 2)
        {
            GameManager.instance.playerPrefsManager.SetCharacterCardData(GameManager.instance.currentCharacter.characterNickName.ToString(), 5);
        }

        if (left > right)
        {
            win = -1;
            AudioController.instance.PlaySfx(winSfx);
            // set win streak 
            if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.WinStreak, 0) == 0)
            {
                GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.WinStreak, 1);
                // The current streak counts this win once, below.
                GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.CurrentWinStreak, 0);
                
                GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.LastResult, "W");
            }

            // maxWinStreak is read after that seeding. WinStreak gets 1 again only when the last
            // result is W and the stored CurrentWinStreak now exceeds it.
            var maxWinStreak = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.WinStreak, 0);
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.CurrentWinStreak, 1);
            if (GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.LastResult, "L") == "W" &&
                GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.CurrentWinStreak, 0) >
                maxWinStreak)
            {
                GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.WinStreak, 1);
            }
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.LastResult, "W");
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Wins, 1);
            // Win rewards are the arena's victoryCoins, win XP, 2 character keys, the trophy swing
            // and rank stars.
            CoinRewarded(GameManager.instance.currentArena.victoryCoins);
            GameManager.instance.levelUpController.AddXp(GameManager.MatchResultEnum.Win);
            AddCharacterKey(2);
            // victoryTrophy plus or minus 3 at random; with victoryTrophy 20 the reward is 17 or 23.
            var trophies = GameManager.instance.currentArena.victoryTrophy + (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * 3;
            AddTrophy(trophies);
            // ComputeStreak runs before ComputeRankStar so that the star count sees the streak
            // that includes this win.
            ComputeStreak(1);
            ComputeRankStar();
            GameManager.instance.matchResultState = GameManager.MatchResultEnum.Win;
            // show 
            TittelBG.sprite = tittelBG_win;
            tittel.text = "YOU WON";
            tittel.color = Color.yellow;
            // BlurColor on the panel material depends on the result: white at half alpha for a win
            // or draw, dark red for a loss.
            _panelBGMat.SetColor("BlurColor", new Color(1f, 1f, 1f, 0.5f));
            _animator.Play("WinOpen");
            var eventData = new QuestsEvent.EventData
            {
                EvenetName = QuestsEvenetName.WinGame,
                EventType = GameManager.instance.currentCharacter.characterNickName,
                amount = 1
            };
            GameManager.instance.questsEvent.CheckEvent(eventData);
            // Stored in EnemyAI's static lastGameStatus, so the value outlives this panel.
            EnemyAI.lastGameStatus = AIPresetsScriptableObject.LastGameStatus.Win;
        }
        else if (right > left)
        {
            win = 1;
            AudioController.instance.PlaySfx(loseSfx);
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.LastResult, "L");
            // CurrentWinStreak is set to 0 directly through PlayerPrefs, keyed by the enum name,
            // rather than through playerPrefsManager.
            PlayerPrefs.SetInt(PlayerPrefsKeys.CurrentWinStreak.ToString(), 0);
            GameManager.instance.levelUpController.AddXp(GameManager.MatchResultEnum.Lose);
            ComputeStreak(0);
            CoinRewarded(GameManager.instance.currentArena.defeatCoins);
            // Same swing as the win branch, so trophies is defeatTrophy plus or minus 3 and the negated
            // value is shown and stored as a loss.
            var trophies = GameManager.instance.currentArena.defeatTrophy + (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * 3;
            // Example: a defeatTrophy of 10 gives 7 or 13, which is passed as -7 or -13 and shown
            // with its minus sign.
            AddTrophy(-trophies);
            AddCharacterKey(0);
            GameManager.instance.matchResultState = GameManager.MatchResultEnum.Lose;
            TittelBG.sprite = tittelBG_lose;
            tittel.text = "YOU LOSE";
            tittel.color = Color.white;
            _panelBGMat.SetColor("BlurColor", new Color(0.368f, 0.184f, 0.184f, 0.5f));
            _animator.Play("LoseOpen");
            EnemyAI.lastGameStatus = AIPresetsScriptableObject.LastGameStatus.Lose;
        }
        else
        {
            // A draw gives drawCoins and draw XP, no keys and no trophies, and resets the rank
            // streak. It shows the win title background with the LoseOpen animation.
            win = 0;
            AudioController.instance.PlaySfx(draw);
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.LastResult, "D");
            GameManager.instance.levelUpController.AddXp(GameManager.MatchResultEnum.Draw);
            CoinRewarded(GameManager.instance.currentArena.drawCoins);
            ComputeStreak(0);
            AddCharacterKey(0);
            AddTrophy(0);
            GameManager.instance.matchResultState = GameManager.MatchResultEnum.Draw;
            TittelBG.sprite = tittelBG_win;
            tittel.text = "DRAW";
            tittel.color = Color.white;
            _panelBGMat.SetColor("BlurColor", new Color(1f, 1f, 1f, 0.5f));
            _animator.Play("LoseOpen");
            EnemyAI.lastGameStatus = AIPresetsScriptableObject.LastGameStatus.Draw;
        }

        // The scores are floats; whole values print without decimals, so 3 prints as "3".
        rightPoint.text = right.ToString();
        leftPoint.text = left.ToString();

        var numberOfWins =
            GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Wins, 0);
        var numberOfGames =
            GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Games, 0);
        if (win == -1)
        {
            numberOfWins++;
        }
        // Games is updated after the tutorial check near the start of Init.
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Games, 1);
    }
    public void CameraShake(float value)
    {
        _virtualCameraNoise.m_AmplitudeGain = value;
    }
    public void PaperFall()
    {
        ScoreManager.startFallingPaper?.Invoke();
    }
    /// <summary>
    /// Stores amount in GameManager.trophyReward for Rewarder, which adds it to Trophy and clamps
    /// the total at zero. The label reads "-7", "0" or "+17".
    /// </summary>
    private void AddTrophy(int amount)
    {
        GameManager.instance.trophyReward = amount;
        trophyReward.text = amount < 0
            ? amount.ToString()
            : amount == 0
                ? 0.ToString()
                : "+" + amount;
        // HighestTrophy is raised against the unclamped sum here. With Trophy 100, HighestTrophy
        // 110 and +17, it stores 117; Trophy itself is left for Rewarder.
        if (GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0) + amount > GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.HighestTrophy, 0))
        {
            var total = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0) + amount;
            PlayerPrefs.SetInt(PlayerPrefsKeys.HighestTrophy.ToString(), total);
        }
    }
    private void AddCharacterKey(int amount)
    {
        
        // characterKeys is indexed by the nickname enum's numeric value minus one, so the value 1
        // uses element 0.
        keyAvatar.sprite = characterKeys[(int)GameManager.instance.currentCharacter.characterNickName -1];
        // amount is 2 after a win and 0 otherwise, so the label reads "+2" or "0".
        GameManager.instance.playerPrefsManager.SetCharacterKeyData(GameManager.instance.currentCharacter.characterNickName.ToString(), amount);
        
        keyReward.text = amount == 0 ? 0.ToString() : "+" + amount;
    }
    /// <summary>
    /// Only records the amount for Rewarder and labels it "+N" or "0"; no coins are stored here.
    /// </summary>
    private void CoinRewarded(int amount)
    {
        GameManager.instance.coinReward = amount;
        coinReward.text = amount == 0 ? 0.ToString() : "+" + amount;

    }
    /// <summary>
    /// A setZero of 0 resets Streak to 0. Any other value adds one to Streak up to a cap of 3, so 2
    /// becomes 3 and 3 stays 3.
    /// </summary>
    private void ComputeStreak(int setZero)
    {
        if (setZero == 0)
        {
            GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Streak, setZero);
        }
        else
        {
            var streak = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Streak, 0);
            if (streak < 3)
            {
                streak++;
                GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.Streak, streak);
            }
        }
    }
    /// <summary>
    /// Stars are 1 plus the stored Bonus, doubled once Streak reaches 3. For example, Bonus 1 with
    /// Streak 3 gives (1 + 1) * 2 = 4.
    /// </summary>
    private void ComputeRankStar()
    {
        var bonus = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Bonus, 0);
        var streak = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Streak, 0);
        var rankStars = 1 + bonus;
        rankStars = rankStars * (streak >= 3 ? 2 : 1);
        GameManager.instance.playerPrefsManager.SetData(PlayerPrefsKeys.RankStar, rankStars);
    }
}
