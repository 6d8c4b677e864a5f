/// <summary>
/// PlayerPrefsKeys.Lvl.ToString() gives "Lvl". Renaming a member changes that string, and inserting
/// one shifts the integer values of all later members.
/// </summary>
public enum PlayerPrefsKeys
{
    Score,
    PlayerName,
    Drink,
    Coin,
    Gem,
    CharacterCard,
    Lvl,
    Xp,
    RankStar,
    Bonus,
    Streak,//روزهای پی در پی ورود به بازی
    Wins,
    WinStreak, //یعنی سابقا چند تا برد و باخت پی در پی تا الان داشته
    CurrentWinStreak,
    Games,//همه بازی های انجام شده حتی شکست خورده ها
    WinRate,
    Goals,
    GoalRecord,
    Resgisteration,
    Energy,
    Magazine,
    ItemInventory,
    DailyMissionMedal,
    ChoosenElementalName,
    Characters,
    ActiveCharacter,
    Trophy,
    HighestTrophy,
    ItemName,
    ItemInUseName,
    Skins,
    SfxVolume,
    MusicVolume,
    LastResult,
    TutorialShown,
    policyShown,
    DailyChestCharacterQueue,
    DailyQuests,
    Notifications,
    Leaderboard
}
