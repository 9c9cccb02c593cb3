namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose effect force a skill upgrade can change, as one value or as the two ends of a range.
	/// </summary>
	public interface IModifiableEffectForce
	{
		float effectForce { get; set; }
		float effectForceFromValue { get; set; }
		float effectForceToValue { get; set; }
	}
}
