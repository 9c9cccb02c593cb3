/*
 * Defines a skill whose modificator adds no behaviour of its own. All of its effect comes from
 * PointsModificatorBase.
 */
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.GameData;
using ME;

namespace BRINOLIO.Database.EnergySkills.Modificators {
    using Gameplay;
    using Gameplay.Modules;
    using Gameplay.Modules.Gameplay;
    using System;
    using Skills;

    [System.Serializable]
    public class PointsStopTower : SkillPointModificatorInfoBase {

        public class Modificator : PointsModificatorBase {

            public Modificator(SkillModificatorInfoBase infoBase) : base(infoBase) {}

        }

        public override ModificatorBase Create() {

            return new Modificator(this);

        }

    }

}
