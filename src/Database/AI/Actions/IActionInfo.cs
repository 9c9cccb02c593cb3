namespace BRINOLIO.Database.AI.Actions
{
	/// <summary>
	/// Marks a trigger action of a bot script.
	/// </summary>
	public interface IActionInfo
	{
	}
}
