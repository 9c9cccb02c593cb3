namespace BRINOLIO.Database
{
	/// <summary>
	/// Marks a database item that lives on a prefab.
	/// </summary>
	public interface IDatabaseMonoItem
	{
	}
}
