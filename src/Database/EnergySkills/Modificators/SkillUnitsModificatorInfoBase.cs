/*
 * Settings shared by skill modifiers that act on units: an optional scale value and the aura
 * effect type to show.
 */
using System;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.Values;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    [Serializable]
    public abstract class SkillUnitsModificatorInfoBase : SkillModificatorInfoBase
    {
        [Header("Scale")]
        public bool useScale;

        [Header("Aura")]
        public SkillEffectInfo.EffectType auraType;

        public FloatValue scale = new FloatValue();
    }
}
