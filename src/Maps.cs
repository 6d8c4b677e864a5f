/// <summary>
/// Map names Istanbul, Collezione and Camp; Istanbul is value 0, the default.
/// </summary>
public enum Maps
{
    Istanbul,
    Collezione,
    Camp
}
