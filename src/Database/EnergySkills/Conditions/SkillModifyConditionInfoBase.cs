/*
 * Scene component that acts as a factory for a runtime skill condition through Create.
 */
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Conditions
{
    [System.Serializable]
    public abstract class SkillModifyConditionInfoBase : MonoBehaviour, ISkillModifyCondition
    {
        public abstract SkillModifyCondition Create();
    }
}
