namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose items count a skill upgrade can change.
	/// </summary>
	public interface IModifiableItemsCount
	{
		int itemsCount { get; set; }
	}
}
