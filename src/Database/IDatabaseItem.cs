namespace BRINOLIO.Database
{
	/// <summary>
	/// Marks a scriptable database item.
	/// </summary>
	public interface IDatabaseItem
	{
	}
}
