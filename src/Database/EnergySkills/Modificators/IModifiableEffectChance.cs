namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose effect chance a skill upgrade can change.
	/// </summary>
	public interface IModifiableEffectChance
	{
		float effectChance { get; set; }
	}
}
