namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose item level a skill upgrade can change.
	/// </summary>
	public interface IModifiableItemLevel
	{
		int itemLevel { get; set; }
	}
}
