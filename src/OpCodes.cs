/// <summary>
/// Numeric message types for Nakama match state; sender and receiver must agree on every value, so
/// changing one breaks exchange with clients using the old value.
/// </summary>
public class OpCodes
{
    public const long VelocityAndPosition = 1;
    public const long Input = 2;
    public const long Died = 3;
    public const long Respawned = 4;
    public const long NewRound = 5;

    public const long BallInput = 6;
    public const long GameTime = 7;
    public const long ServerJoined = 8;
    public const long GameEnd = 9;
    public const long SpawnPosition = 10;
    public const long LobbyReady = 11;

    public const long Map = 12;
    public const long BallSpawn = 13;

}
