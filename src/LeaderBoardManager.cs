/*
 * Simulates a trophy leaderboard for the player's current arena. Names come from the PlayersData
 * text asset, characters are drawn with weighted chances that favour Nyx in arena 1 and are even
 * elsewhere, and trophies fall in the arena's band. The local player's row is appended, then the
 * list is sorted by trophies, ranked from 1 and saved through the player-prefs manager.
 * GetLeaderBoard rebuilds only when the arena changes, and RecalculateLeaderBoardTrophies nudges
 * the cached list and saves it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneralTools.Randomize;
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{
    [SerializeField]
    private int size = 99;
    public static LeaderBoardManager instance;
    internal List<LeaderBoardCharacterData> leaderboard;
    internal TrophyRoadArenaScriptableObject leaderboardArena;

    void Awake()
    {
        instance = this;
        leaderboard = new List<LeaderBoardCharacterData>();
    }

    private void Start()
    {
    }

    List<LeaderBoardCharacterData> GenerateLeaderBoardForCurrentArena()
    {
        TrophyRoadArenaScriptableObject arena = GameManager.instance.playerPrefsManager.GetCurrentArena();

        leaderboard = GenerateLeadBoard(arena, size);
        return leaderboard;
    }

    LeaderBoardCharacterData GenerateOneForCurrentArena(List<LeaderBoardCharacterData> exclude = null)
    {
        TrophyRoadArenaScriptableObject arena = GameManager.instance.playerPrefsManager.GetCurrentArena();

        var playersData = JsonUtility.FromJson<MatchMakingPlayerDataWrapper>(Resources.Load<TextAsset>("PlayersData").text);

        List<MatchMakingPlayerData> players = playersData.Data.ToList();

        if (exclude != null && exclude.Count > 0)
        {
            // Rows whose names match an excluded entry are removed, so a replacement never reuses
            // the name it replaces.
            players.RemoveAll(c => exclude.Any(d => d.playerName == c.PlayerName));
        }

        LeaderBoardCharacterData exportedData = null;

        int playerIndex = UnityEngine.Random.Range(0, players.Count);

        if (arena.index == 1)
        {
            // The chances add up to 1: 0.45 + 0.25 + 3 × 0.1 here, and 5 × 0.2 in the other
            // branch.
            Data case1 = new Data { resource = CharacterName.Nyx, chance = 0.45f };
            Data case2 =
                new Data
                {
                    resource = CharacterName.Tyron,
                    chance = 0.25f
                };
            Data case3 = new Data { resource = CharacterName.Emma, chance = 0.1f };
            Data case4 = new Data { resource = CharacterName.PGD1400, chance = 0.1f };
            Data case5 = new Data { resource = CharacterName.Kirose, chance = 0.1f };


            CharacterName character = RandomPick.Pick<CharacterName>(new List<Data> { case1, case2, case3, case4, case5 });

            exportedData = new LeaderBoardCharacterData()
            {
                characterNickName = (int)character,
                playerName = players[playerIndex].PlayerName,
                trophy = UnityEngine.Random.Range(arena.minimumTrophy, arena.minimumTrophy + arena.trophyRange + 1)
            };
        }
        else
        {
            Data case1 = new Data { resource = CharacterName.Nyx, chance = 0.2f };
            Data case2 = new Data { resource = CharacterName.Tyron, chance = 0.2f };
            Data case3 = new Data { resource = CharacterName.Emma, chance = 0.2f };
            Data case4 = new Data { resource = CharacterName.PGD1400, chance = 0.2f };
            Data case5 = new Data { resource = CharacterName.Kirose, chance = 0.2f };


            CharacterName character = RandomPick.Pick<CharacterName>(new List<Data> { case1, case2, case3, case4, case5 });

            exportedData = new LeaderBoardCharacterData()
            {
                characterNickName = (int)character,
                playerName = players[playerIndex].PlayerName,
                trophy = UnityEngine.Random.Range(arena.minimumTrophy, arena.minimumTrophy + arena.trophyRange)
            };
        }

        return exportedData;
    }

    List<LeaderBoardCharacterData> GenerateLeadBoard(TrophyRoadArenaScriptableObject arena, int leaderBoardSize)
    {
        var playersData = JsonUtility.FromJson<MatchMakingPlayerDataWrapper>(Resources.Load<TextAsset>("PlayersData").text);

        List<LeaderBoardCharacterData> data = new List<LeaderBoardCharacterData>();
        List<MatchMakingPlayerData> players = RandomPick.Shuffle(playersData.Data.ToList());

        // The data must hold at least leaderBoardSize names. With 150 names and size 99 the start
        // is 0 to 50, so the loop reads indices up to 50 + 98 = 148 of the shuffled list.
        var startIndex = UnityEngine.Random.Range(0, playersData.Data.Length - leaderBoardSize);

        if (arena.index == 1)
        {
            Data case1 = new Data { resource = CharacterName.Nyx, chance = 0.45f };
            Data case2 = new Data { resource = CharacterName.Tyron, chance = 0.25f };
            Data case3 = new Data { resource = CharacterName.Emma, chance = 0.1f };
            Data case4 = new Data { resource = CharacterName.PGD1400, chance = 0.1f };
            Data case5 = new Data { resource = CharacterName.Kirose, chance = 0.1f };

            List<Data> dataCase = new List<Data>();
            dataCase.Add(case1);
            dataCase.Add(case2);
            dataCase.Add(case3);
            dataCase.Add(case4);
            dataCase.Add(case5);

            // Consecutive indices of one shuffled list give distinct entries, so names repeat only
            // if the asset itself repeats them.
            for (int i = startIndex; i < startIndex + leaderBoardSize; i++)
            {
                CharacterName character = RandomPick.Pick<CharacterName>(dataCase);

                LeaderBoardCharacterData exportedData = new LeaderBoardCharacterData()
                {
                    characterNickName = (int)character,
                    playerName = players[i].PlayerName,
                    trophy = UnityEngine.Random.Range(arena.minimumTrophy, arena.minimumTrophy + arena.trophyRange)
                };
                data.Add(exportedData);
            }
        }
        else
        {
            Data case1 = new Data { resource = CharacterName.Nyx, chance = 0.2f };
            Data case2 = new Data { resource = CharacterName.Tyron, chance = 0.2f };
            Data case3 = new Data { resource = CharacterName.Emma, chance = 0.2f };
            Data case4 = new Data { resource = CharacterName.PGD1400, chance = 0.2f };
            Data case5 = new Data { resource = CharacterName.Kirose, chance = 0.2f };

            List<Data> dataCase = new List<Data>();
            dataCase.Add(case1);
            dataCase.Add(case2);
            dataCase.Add(case3);
            dataCase.Add(case4);
            dataCase.Add(case5);

            for (int i = startIndex; i < startIndex + leaderBoardSize; i++)
            {
                CharacterName character = RandomPick.Pick<CharacterName>(dataCase);

                LeaderBoardCharacterData exportedData = new LeaderBoardCharacterData()
                {
                    characterNickName = (int)character,
                    playerName = players[i].PlayerName,
                    trophy = UnityEngine.Random.Range(arena.minimumTrophy, arena.minimumTrophy + arena.trophyRange),
                    isPlayer = false,
                };
                data.Add(exportedData);

            }
        }
        // The player is appended last with the saved name and trophy count, falling back to
        // defaults when nothing is saved.
        data.Add(new LeaderBoardCharacterData()
        {
            characterNickName = (int)GameManager.instance.currentCharacter.characterNickName,
            playerName = GameManager.instance.playerPrefsManager.GetStringData(PlayerPrefsKeys.PlayerName, ""),
            trophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0),
            isPlayer = true
        });

        // OrderByDescending keeps the original order for equal trophies, so the player, added
        // last, ranks below any simulated row with the same count.
        List<LeaderBoardCharacterData> leaderboardData =
            data.OrderByDescending(c => c.trophy).ToList();
        for (int i = 0; i < leaderboardData.Count; i++)
        {
            leaderboardData[i].rank = i + 1;
        }


        leaderboardArena = arena;
        // Recording the arena here is what lets GetLeaderBoard reuse this list until the current
        // arena changes.
        GameManager.instance.playerPrefsManager.SetLeaderboard( leaderboardData,arena);
        return leaderboardData;
    }

    internal List<LeaderBoardCharacterData> GetLeaderBoard()
    {
        // The cached arena starts null, so the first call always builds a list; later calls
        // rebuild only when the current arena object differs.
        if (GameManager.instance.playerPrefsManager.GetCurrentArena() != leaderboardArena)
            return GenerateLeaderBoardForCurrentArena();
        else
            return leaderboard;
    }

    /// <summary>
    /// Moves each simulated row a little within the arena band, replaces rows that fell outside it,
    /// sets the player's row to the saved trophies, then re-sorts, re-ranks and saves.
    /// </summary>
    internal void RecalculateLeaderBoardTrophies()
    {
        var arena = GameManager.instance.playerPrefsManager.GetCurrentArena();
        // With an empty list, before any leaderboard has been built, nothing changes and an empty
        // list is saved.
        for (int i = 0; i < leaderboard.Count; i++)
        {
            // The local player's row keeps the saved trophies; every other row is checked against
            // the arena band.
            if (leaderboard[i].isPlayer)
                leaderboard[i].trophy = GameManager.instance.playerPrefsManager.GetIntData(PlayerPrefsKeys.Trophy, 0);
            else if (leaderboard[i].trophy > arena.minimumTrophy + arena.trophyRange || leaderboard[i].trophy < arena.minimumTrophy)
            {
                // A row outside the band is replaced by a new simulated entry with a different
                // name.
                leaderboard[i] = GenerateOneForCurrentArena(new List<LeaderBoardCharacterData> { leaderboard[i] });
                // The lowest trophy in the list already counts the replacement's own first draw.
                // When that lowest value is above the arena minimum, the new trophy is drawn from
                // the minimum up to but excluding it; when the two are equal, the result is the
                // minimum.
                leaderboard[i].trophy = UnityEngine.Random.Range(arena.minimumTrophy, leaderboard.Min(c=>c.trophy));
            }
            else
            {
                // Random.Range(-2, 3) gives -2 to 2, so the step is -60, -30, 0, 30 or 60, clamped
                // to one below the band top. With minimum 400 and range 200, 590 + 60 ends at 599.
                leaderboard[i].trophy = Mathf.Clamp(leaderboard[i].trophy + UnityEngine.Random.Range(-2, 3) * 30,
                    arena.minimumTrophy, arena.minimumTrophy + arena.trophyRange - 1);
            }
        }

        // Re-sorting and re-ranking afterwards lets drifted or replaced rows and the player's new
        // count take their new places.
        leaderboard = leaderboard.OrderByDescending(c => c.trophy).ToList();

        for (int i = 0; i < leaderboard.Count; i++)
        {
            leaderboard[i].rank = i + 1;
        }


        leaderboardArena = arena;
        GameManager.instance.playerPrefsManager.SetLeaderboard(leaderboard,arena);
    }
}
