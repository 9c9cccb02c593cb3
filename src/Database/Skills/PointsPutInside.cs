/*
 * Holds count, plague skill and unit attack coefficient settings for this skill; its OnActivate
 * override has an empty body.
 */
using System;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BRINOLIO.Database.Skills {
    public class PointsPutInside : PointsFilter<PointsPutInside> {
        [Header("Value")]
        public float count;
        public SkillInfo plagueSkill;

        public float unitAttackCoefficient = 1f;

        

        protected override void OnActivate() {
        }
    }
}
