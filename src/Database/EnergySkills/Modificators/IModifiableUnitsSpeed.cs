namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Modificator data whose units speed a skill upgrade can change.
	/// </summary>
	public interface IModifiableUnitsSpeed
	{
		float unitsEffectSpeed { get; set; }
	}
}
