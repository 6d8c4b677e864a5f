/// <summary>
/// Plain struct that groups a currency name, a float amount, a type string and an id string.
/// </summary>
public struct gameAnalyticsEventData
{
	public string currencyName;
	public float amount;
	public string type;
	public string id;
}
