namespace BRINOLIO.Database.EnergySkills.Filters
{
    /// <summary>
    /// Marks a filter that picks the objects a skill element acts on.
    /// </summary>
    public interface ISkillFilter
    {
    }
}
