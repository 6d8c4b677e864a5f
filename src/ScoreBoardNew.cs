/*
 * Holds and shows the score in one of three shapes chosen by playType: a single value, a player
 * and rival pair, or a list. With ScoreType.win, values start at initialVal and count down;
 * otherwise they start at 0 and count up. On clients, Score changes only the local entry. On the
 * server, a win-type count reaching zero invokes the session end event on SessionManager. Update
 * redraws the active shape every frame.
 */
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ScoreBoardNew : NetworkSingleton<ScoreBoardNew>
{
    public static ScoreBoardNew instance;
    public ScoreType scoreType;

    public int maxVal;
    public int initialVal;

    private int scoreVal;
    private int[] matchScoreVals = new int[2];
    private List<int> multiScoreVals = new List<int>();

    public PlayType playType;

    public Image boardImage;
    public TextMeshProUGUI score;
    public TextMeshProUGUI[] matchScores = new TextMeshProUGUI[2];
    public List<TextMeshProUGUI> multiScores = new List<TextMeshProUGUI>();


    #region Methods_SetScore
    public void SetScore(int score)
    {
        scoreVal = score;
    }
    public void SetScore(int playerScore,int rivalScore)
    {
        matchScoreVals[0] = playerScore;
        matchScoreVals[1] = rivalScore;
    }
    /// <summary>
    /// Keeps the caller's list itself, so later changes by either side are shared.
    /// </summary>
    public void SetScore(List<int> scores)
    {
        multiScoreVals = scores;
    }
    #endregion

    #region Methods_GetScore
    public int GetScore()
    {
        return scoreVal;
    }
    public int[] GetScores()
    {
        return matchScoreVals;
    }
    public List<int> GetScoreList()
    {
        return multiScoreVals;
    }
    #endregion

 
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Overwrites any values set before Start; list entries added later are not reset.
        scoreVal = (scoreType == ScoreType.win) ? initialVal : 0;
        matchScoreVals[0] = (scoreType == ScoreType.win) ? initialVal : 0;
        matchScoreVals[1] = (scoreType == ScoreType.win) ? initialVal : 0;
        for (int i = 0; i < multiScoreVals.Count; i++)
        {
            multiScoreVals[i] = (scoreType == ScoreType.win) ? initialVal : 0;
        }
    }

    void Update()
    {
        switch (playType)
        {
            case PlayType.single:
                score.text = "" + scoreVal.ToString();
                break;
            case PlayType.match:
                matchScores[0].text = "" + matchScoreVals[0].ToString();
                matchScores[1].text = "" + matchScoreVals[1].ToString();
                break;
            case PlayType.multi:

                // Values are indexed by the text count, so the value list must be at least as long
                // as multiScores.
                for (int i = 0; i < multiScores.Count; i++)
                {
                    multiScores[i].text = "" + multiScoreVals[i].ToString();
                }
                break;
        }
    }
    public void Score()
    {
        // A host is both client and server, so it changes the count and then checks it; a server
        // that is not a client only checks.
        if (NetworkManager.Singleton.IsClient)
        {
            switch (playType)
            {
                case PlayType.single:
                    // Only the chosen branch runs its compound assignment, so the net change is
                    // one: 3 becomes 2 for win and 4 otherwise.
                    scoreVal = (scoreType == ScoreType.win) ? scoreVal -= 1 : scoreVal += 1;
                    break;
                case PlayType.match:
                    matchScoreVals[0] = (scoreType == ScoreType.win) ? matchScoreVals[0] -= 1 : matchScoreVals[0] += 1;
                    break;
                case PlayType.multi:
                    // Match and multi play change only index 0, which holds the player's score in
                    // match play.
                    multiScoreVals[0] = (scoreType == ScoreType.win) ? multiScoreVals[0] -= 1 : multiScoreVals[0] += 1;
                    break;
            }
        }

        if (NetworkManager.Singleton.IsServer)
        {
            ControlScore();
        }
    }
    private void ControlScore()
    {
        if (scoreType == ScoreType.win)
        {
            switch (playType)
            {
                case PlayType.single:
                    // Tests for exactly zero. For example, initialVal 5 on a host ends the session
                    // on the fifth Score call.
                    if (scoreVal == 0)
                    {
                        SessionManager.Instance.onSessionEnd.Invoke();
                    }
                    break;
                case PlayType.match:
                    if (matchScoreVals[0] == 0)
                    {
                        SessionManager.Instance.onSessionEnd.Invoke();
                    }
                    break;
                case PlayType.multi:
                    if (multiScoreVals[0] == 0)
                    {
                        SessionManager.Instance.onSessionEnd.Invoke();
                    }
                    break;
            }
            
        }
    }
}
