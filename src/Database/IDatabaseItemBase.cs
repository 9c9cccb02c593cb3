namespace BRINOLIO.Database
{
	/// <summary>
	/// Anything a database header can load: scriptable items and prefab items alike are reset to
	/// their defaults right after loading.
	/// </summary>
	public interface IDatabaseItemBase
	{
		void ResetToDefault();
	}
}
