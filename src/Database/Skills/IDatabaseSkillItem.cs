namespace BRINOLIO.Database.Skills {
    /// <summary>
    /// Marks a skill element kept in the database.
    /// </summary>
    public interface IDatabaseSkillItem {

    }
}
