namespace BRINOLIO.Database.Skills
{
    /// <summary>
    /// A skill that draws effects on points; a point modificator clears them when it ends.
    /// </summary>
    public interface ISkillVisualPoints
    {
        void ClearVisualEffects(bool dispose);
    }
}
