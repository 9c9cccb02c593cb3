namespace BRINOLIO.Database.EnergySkills.Modificators
{
	/// <summary>
	/// Marks the data of a skill modificator, which creates the runtime modificator.
	/// </summary>
	public interface ISkillModificatorInfo
	{
	}
}
