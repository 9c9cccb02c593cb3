/*
 * Serializable data for skills that travel along 2D point splines; each spline carries a skill
 * type, loop flag, velocity and emit period.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills;
using UnityEngine;

namespace BRINOLIO.Database.Map {

    [Serializable]
    public class AutoSkills {

		[Serializable]
		public class SkillSpline {

			public Boolean loop;

            public SkillType skillType;
            public List<Vector2> points;

            /// <summary>
            /// Velocity defaults to 100 and emitPeriod to 10 when a spline is created in code
            /// rather than loaded with saved values.
            /// </summary>
            public Single velocity = 100f;
            public Single emitPeriod = 10f;

            public enum SkillType {

                None,
                MovingFlame,
                FreezeImpulse,
                SkillSlot1,
                SkillSlot2,
                SkillSlot3,
                SkillSlot4

            }

        }

		public List<SkillSpline> skillSplines;

    }

}
