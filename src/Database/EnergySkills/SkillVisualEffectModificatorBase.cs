/*
 * Base for visual effect modificators, holding the serializable pair that links a visibility
 * filter to an effect resource. Subclasses look up entries of this pair by visibleFilter.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using static BRINOLIO.Gameplay.Modules.PlayersModule;

namespace BRINOLIO.Database.EnergySkills {
    public abstract class SkillVisualEffectModificatorBase : SkillDataModificatorBase {

        [Serializable]
        public class VisualEffectData {

            public PlayersFilter visibleFilter;
            [ResourceParameters(ResourceAuto.ControlType.None)]
            public ResourceAuto effectResource;

        }

    }
}
