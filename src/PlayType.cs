/// <summary>
/// Play modes single, match and multi, numbered 0 to 2, with single the default.
/// </summary>
public enum PlayType
{
    single,match,multi
}
