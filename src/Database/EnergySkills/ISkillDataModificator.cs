namespace BRINOLIO.Database.EnergySkills {
    /// <summary>
    /// Marks a component that rewrites a skill's data in place.
    /// </summary>
    public interface ISkillDataModificator {

    }
}
