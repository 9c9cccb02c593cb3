/*
 * Empty abstract base; subclasses supply everything beyond SkillModificatorInfoBase.
 */
namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public abstract class SkillPlayersModificatorInfoBase : SkillModificatorInfoBase
    {
    }
}
