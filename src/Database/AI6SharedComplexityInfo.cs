/*
 * ChaseyLain settings meant to be shared between difficulty levels;
 * AI6ComplexityInfo.GetMinGroupSize falls back to minGroupSize here when its own override is not
 * positive.
 */
using System;

namespace BRINOLIO.Database {

	public class AI6SharedComplexityInfo : DatabaseItem<AI6SharedComplexityInfo> {
		
		public float minDelay;
        public float maxDelay;
        
        public bool ignoreAverageActionTime;
        
        public int attackLimitPerUpdate;
        public int defenseLimitPerUpdate;

        public bool limitOneUpgrade;
        public bool structuredAttacks = false;

        public float reserveUnitsForCounterAttackFactor;

        /// <summary>
        /// The editor slider keeps this between 0 and 1.
        /// </summary>
        [UnityEngine.Range(0f, 1f)]
        public float attackDistanceSafety = 1f;

        public float increaseMoraleCoefficient = 1f;
        public float decreaseMoraleCooldownCoefficient = 1f;

        public int minGroupSize = 16;

	}
}
