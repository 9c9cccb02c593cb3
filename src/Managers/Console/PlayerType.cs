namespace BRINOLIO.Managers.Console
{
	/// <summary>
	/// Which players a battle command acts on: all, one team, or the player of one color.
	/// </summary>
	public enum PlayerType
	{
		All,
		Team1,
		Team2,
		Team3,
		Team4,
		Red,
		Blue,
		Green,
		Orange,
		Neutral,
	}
}
