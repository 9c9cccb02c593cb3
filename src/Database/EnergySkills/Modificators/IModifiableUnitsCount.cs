namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose unit count a skill upgrade can change, as one value or as the two ends of a range.
	/// </summary>
	public interface IModifiableUnitsCount
	{
		float effectUnitsCount { get; set; }
		float effectUnitsCountFromValue { get; set; }
		float effectUnitsCountToValue { get; set; }
	}
}
