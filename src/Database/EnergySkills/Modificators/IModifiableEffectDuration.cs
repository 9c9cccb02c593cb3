namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose effect duration a skill upgrade can change, as one value or as the two ends of a range.
	/// </summary>
	public interface IModifiableEffectDuration
	{
		float effectDuration { get; set; }
		float effectDurationFromValue { get; set; }
		float effectDurationToValue { get; set; }
	}
}
