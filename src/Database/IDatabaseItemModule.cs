namespace BRINOLIO.Database
{
	/// <summary>
	/// Marks a module asset that belongs to a database item, such as the modules of a map.
	/// </summary>
	public interface IDatabaseItemModule
	{
	}
}
