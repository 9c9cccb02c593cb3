/*
 * Changes the owner's tower fire rate coefficient with value.Eval on activation and
 * value.EvalReverse on deactivation, after the base SkillVisual handling. Its objects are the
 * towers the owner holds at the time GetObjects is called.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class TowersFireRateCoefficient : SkillVisual<TowersFireRateCoefficient> {
        [Header("Data")]
        public FloatValue value = new FloatValue();

        public override float GetValue() { return owner.towersFireRateCoefficient; }

        public override IEnumerable<BRINOLIO.Gameplay.Scene.ISceneObject> GetObjects() {
            return battle.gameplay.GetTowers(point => point.GetOwner() == owner).Cast<BRINOLIO.Gameplay.Scene.ISceneObject>();
        }

        protected override void OnActivate() {
            base.OnActivate();

            owner.towersFireRateCoefficient = value.Eval(GetValue());
        }

        protected override void OnDeactivate() {
            base.OnDeactivate();

            owner.towersFireRateCoefficient = value.EvalReverse(GetValue());
        }
    }
}
