/// <summary>
/// Names of five dialog panels, from SettingPanel to LevelUpPanel, numbered 0 to 4.
/// </summary>
public enum DialogNames
{
	SettingPanel,
	RewardPanel,
	SocialPanel,
	ProfilePanel,
	LevelUpPanel
}
