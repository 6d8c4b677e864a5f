/// <summary>
/// Eight quest-tracked game events, from WinGame at value 0 through PlayFriendlyChallenge.
/// </summary>
public enum QuestsEvenetName
{
    WinGame,
    PlayGame,
    Goal,
    Jump,
    OpenChest,
    ShootWithWeapon,
    WatchAd,
    PlayFriendlyChallenge
}
