namespace BRINOLIO.Database.EnergySkills.Conditions
{
    /// <summary>
    /// Marks the editor-side description of a skill activation or deactivation condition.
    /// </summary>
    public interface ISkillModifyCondition
    {
    }
}
