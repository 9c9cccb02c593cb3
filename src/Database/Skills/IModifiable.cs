using UnityEngine;
using BRINOLIO.Gameplay.Modules.AI;

namespace BRINOLIO.Database.Skills {
    /// <summary>
    /// Something a skill can act on: a point, a unit or a player. Skill filters find these by
    /// position, effects are drawn at the position plus the offset for the skill's kind, and a
    /// unit skill adds itself to each target.
    /// </summary>
    public interface IModifiable {

        Vector2 position { get; }
        Vector2 prevPosition { get; }

        Vector2 GetEffectOffset(AISkillAssistant.SkillType skillType);

        void AddModificator(BRINOLIO.Database.EnergySkills.Modificators.ModificatorBase modificator);

    }
}
