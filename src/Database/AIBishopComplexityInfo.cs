/*
 * Configuration for the Bishop algorithm at one difficulty level: timings, separate attack and
 * defense parameter sets, and limits on targets and point conversion. It reports Algorithm.Bishop,
 * so AIManager can match it when looking up settings.
 */
using System;
using BRINOLIO.Gameplay.Modules.AI;

namespace BRINOLIO.Database
{

	public class AIBishopComplexityInfo : AIComplexityInfo {

		

		public float analyzePeriod = 0.50f;
        public float increaseUnitsCoefficient = 2f;

        public AIActionParameters attackParameters;
        public AIActionParameters defenseParameters;

        public float upgradePeriod = 1f;


        public int additionalAttackCount;
        public float additionalErrorPrecentPerSecond = 10f;
        public int maxAttackTargets;

        public bool disablePointsConvertation = false;

        /// <summary>
        /// The BitMask attribute lets the editor pick several point types at once, so this field
        /// holds a combination of flags.
        /// </summary>
        [global::BitMask(typeof(global::BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type))]
        public BRINOLIO.Gameplay.Modules.Gameplay.PointInfo.Type denitedToConvertPointTypes;

        public bool leaveLastPlayerPoint = false;
        public bool awaitForPlayerAction = false;

        public float firstActionDelay = 1.5f;

        public override Algorithm GetAlgorithm() {

            return Algorithm.Bishop;

        }

        /// <summary>
        /// One instance each is used for attack and defense; being serializable, both show as
        /// nested groups in the asset.
        /// </summary>
        [Serializable]
        public class AIActionParameters
        {
            public int maxBuildingsForAction;

            public float delayBetweenActions = 0.5f;

            public float minPercentToAction = 25f;

            public int minCountPerBuilding = 5;

        }
	}
}
