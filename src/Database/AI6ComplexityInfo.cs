/*
 * Holds the tuning values of one difficulty level for the ChaseyLain algorithm and answers
 * per-point queries from them. Attack timeouts and rank-factor curves are found by a linear scan
 * of their arrays on point index, where the first match wins. A point with no entry gets a fixed
 * fallback. The minimum group size comes from the shared settings item unless this level sets a
 * positive override.
 */
using System;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.AI;

namespace BRINOLIO.Database {

	public class AI6ComplexityInfo : AIComplexityInfo {

        public AI6SharedComplexityInfo shared;
        public BRINOLIO.Gameplay.Modules.AI.Impl.AI6.AI6CustomFactory customAI;
		public AttackTimeout[] attackTimeouts;
        public PointRankFactorAdjustment[] pointRankFactorAdjustments;

        public int minGroupSizeOverride;
        
        public float upgradeTimeout;
        public float counterAttackScanRadiusFactor = 1.0f;
        public float canDefendPointMinTimeFactor = 1.0f;
        public float towerRankFactor = 1.0f;
        public float attackDistanceFactor = 1.0f;

        public override Algorithm GetAlgorithm() {

            return Algorithm.ChaseyLain;

        }

        /// <summary>
        /// A point with no entry yields 0. A second entry for the same index is never reached,
        /// because the first match returns.
        /// </summary>
        public float GetAttackTimeout(int pointIndex) {

            for (var i = 0; i < this.attackTimeouts.Length; ++i) {

                var attackTimeout = this.attackTimeouts[i];
                if (attackTimeout.pointIndex == pointIndex) return attackTimeout.timeout;

            }

            return 0f;

        }

        /// <summary>
        /// The curve is sampled at battleTime. A point without an entry gets 1, the same value the
        /// factor fields above default to.
        /// </summary>
        public float GetPointRankFactor(int pointIndex, float battleTime) {

            for (var i = 0; i < this.pointRankFactorAdjustments.Length; ++i) {

                var factor = this.pointRankFactorAdjustments[i];
                if (factor.pointIndex == pointIndex) {

                    var result = factor.rankFactorCurve.Evaluate(battleTime);
                    return result;

                }

            }

            return 1f;

        }

        public int GetMinGroupSize() {

            // Zero or a negative override defers to shared, e.g. override 0 with shared
            // minGroupSize 16 returns 16.
            if (this.minGroupSizeOverride > 0) return this.minGroupSizeOverride;
            return this.shared.minGroupSize;

        }

		[System.Serializable]
		public class AttackTimeout {

            public int pointIndex;
            public float timeout;

		}

		[System.Serializable]
		public class PointRankFactorAdjustment {

            public int pointIndex;
            public AnimationCurve rankFactorCurve;

		}


        
	}

}
