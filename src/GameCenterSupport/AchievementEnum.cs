/*
 * Achievement tiers Bronze to Gold, numbered 1 to 3; None is 0.
 */
namespace GameCenterSupport
{
	public enum AchievementEnum
	{
		None = 0,
		Bronze = 1,
		Silver = 2,
		Gold = 3
	}
}
