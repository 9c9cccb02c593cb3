namespace BRINOLIO.Database.AI.Conditions
{
	/// <summary>
	/// Marks a trigger condition of a bot script.
	/// </summary>
	public interface IConditionInfo
	{
	}
}
