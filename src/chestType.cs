/// <summary>
/// Chest rarities Common, Rare and Epic, with None as the default value 0.
/// </summary>
public enum chestType
{
	None,
	Common,
	Rare,
	Epic
}
