/*
 * Runs the AI6 bot for one player. It builds a ranker and a worker suited to the match, advances
 * them each tick, and paces decisions by a timeout that follows how fast human players act. An
 * action detector counts human group sends and finished point upgrades over 15-second windows, and
 * the timeout is derived from its average. Reset rebuilds the ranker, worker and detector.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6
{
    public class AI6 : AIBase
    {
        private readonly AI6ComplexityInfo difficulty;
        private AI6Ranker ranker;
        private AI6Worker worker;
        private AI6ActionDetector actionDetector;

        /// <summary>
        /// Static switches shared by all AI6 bots. With workerDisabled set, Action runs only while
        /// workerManualRunCount is positive, and each run uses up one count.
        /// </summary>
        public static bool workerDisabled;
        public static int workerManualRunCount;

        public AI6(Module module, Battle battle, Player player) : base(module, battle, player, Algorithm.ChaseyLain)
        {
            difficulty = player.aiComplexityInfo as AI6ComplexityInfo;
            CreateInternals();
        }

        /// <summary>
        /// The difficulty's custom factory goes first, and whatever it leaves null is filled by win
        /// mode. Domination is checked before KingOfTheHill, so a mode with both flags gets the
        /// Domination pair.
        /// </summary>
        private void CreateInternals()
        {
            ranker = null;
            worker = null;
            if (difficulty.customAI != null)
            {
                ranker = difficulty.customAI.CreateRanker(difficulty, mapState);
                worker = difficulty.customAI.CreateWorker(this, player, mapState);
            }

            if (((ModType)Battle.current.matchingParameters.winMode & ModType.Domination) != 0)
            {
                if (ranker == null)
                {
                    ranker = new Modes.AI6DominationRanker(difficulty, mapState);
                }
                if (worker == null)
                {
                    worker = new Modes.AI6DominationWorker(this, player, mapState);
                }
            }
            else if (((ModType)Battle.current.matchingParameters.winMode & ModType.KingOfTheHill) != 0)
            {
                if (ranker == null)
                {
                    ranker = new Modes.AI6KingOfTheHillRanker(difficulty, mapState);
                }
                if (worker == null)
                {
                    worker = new Modes.AI6KingOfTheHillWorker(this, player, mapState);
                }
            }
            else
            {
                if (ranker == null)
                {
                    ranker = new AI6Ranker(difficulty, mapState);
                }
                if (worker == null)
                {
                    worker = new AI6Worker(this, player, mapState);
                }
            }

            actionDetector = new AI6ActionDetector();
        }

        public override void Reset()
        {
            base.Reset();
            CreateInternals();
        }

        public AI6PointDebugInfo GetPointDebugInfo(int pointIndex)
        {
            return ranker.GetPointDebugInfo(pointIndex);
        }

        /// <summary>
        /// If base.AdvanceTick returns false, nothing else runs. The detector and worker update
        /// every tick, while ranking and acting wait until the timeout reaches zero.
        /// </summary>
        public override bool AdvanceTick(float deltaTime)
        {
            if (!base.AdvanceTick(deltaTime))
            {
                return false;
            }

            actionDetector.Update(deltaTime);

            worker.Update(deltaTime);

            if (timeout <= 0)
            {
                ranker.Update(deltaTime, player);
                if (!workerDisabled || workerManualRunCount > 0)
                {
                    worker.Action(ranker);
                    if (workerDisabled && workerManualRunCount > 0)
                    {
                        --workerManualRunCount;
                    }
                }
            }

            return true;
        }

        internal AI6ComplexityInfo GetDifficulty()
        {
            return difficulty;
        }

        internal float GetTimeout()
        {
            return timeout;
        }

        /// <summary>
        /// With minDelay 1 and maxDelay 3, having no measured average gives the midpoint 2. An
        /// average of 0.5 is clamped to 1, and an average of 5 is clamped to 3.
        /// </summary>
        protected override float CalculateTimeout()
        {
            float minDelay = difficulty.shared.minDelay;
            float maxDelay = difficulty.shared.maxDelay;
            float averageActionTime;
            if (difficulty.shared.ignoreAverageActionTime)
            {
                averageActionTime = 0;
            }
            else
            {
                averageActionTime = actionDetector.GetAverageActionTime();
            }
            if (averageActionTime == 0)
            {//First timeout
                return minDelay + (maxDelay - minDelay) * 0.5f;
            }
            return Mathf.Clamp(averageActionTime, minDelay, maxDelay);
        }
    }

    /// <summary>
    /// Measures the fastest human player's pace in seconds per action, smoothed over consecutive
    /// 15-second windows.
    /// </summary>
    public class AI6ActionDetector
    {
        private const float updatePeriod = 15;
        private readonly int[] actionCounts;
        private float timeSinceLastUpdate;
        private float currentAverageActionTime;
        private float lastAverageActionTime;

        public AI6ActionDetector()
        {
            Battle battleData = Battle.current;

            // Counts come from events rather than polling. actionCounts is sized by all players
            // and indexed by player index.
            battleData.units.onSendGroup.AddListener(OnSendGroup);
            battleData.gameplay.onPointUpgradeEnd.AddListener(OnPointUpgradeEnd);

            actionCounts = new int[battleData.players.allPlayers.Length];
            timeSinceLastUpdate = 0;
            currentAverageActionTime = 0;
            lastAverageActionTime = 0;
        }

        public float GetAverageActionTime()
        {
            return currentAverageActionTime;
        }

        public void Update(float elapsed)
        {
            timeSinceLastUpdate += elapsed;
            if (timeSinceLastUpdate >= updatePeriod)
            {
                //update action time

                UpdateAverageActionTime();

                //clear counters
                timeSinceLastUpdate = 0;
                for (int i = 0; i < actionCounts.Length; ++i)
                {
                    actionCounts[i] = 0;
                }
            }
        }

        /// <summary>
        /// Bots are not counted, so their slots stay zero and are skipped when averaging.
        /// </summary>
        private void OnAction(Player player)
        {
            if (!player.isBot)
            {
                ++actionCounts[player.index];
            }
        }

        private void OnSendGroup(UnitGroup group)
        {
            OnAction(group.owner);
        }

        /// <summary>
        /// Interrupted upgrades do not count as actions.
        /// </summary>
        private void OnPointUpgradeEnd(Point point, bool interrupted)
        {
            if (!interrupted)
            {
                PointInfo info = point.info as PointInfo;
                Player owner = info.GetOwner();
                OnAction(owner);
            }
        }


        //calculate average time between actions

        private void UpdateAverageActionTime()
        {
            float minTime = float.MaxValue;
            for (int i = 0; i < this.actionCounts.Length; ++i)
            {
                if (this.actionCounts[i] == 0)
                {//bot or no actions
                    continue;
                }
                // Each counted player's seconds per action is 15 divided by its count, and the
                // minimum picks the fastest player.
                float time = updatePeriod / this.actionCounts[i];
                minTime = Mathf.Min(minTime, time);
            }

            if (minTime < float.MaxValue)
            {//has update
                // Averages with the previous window's raw minimum: a previous 5 s and a current 3
                // s give 4 s. A window with no human actions sets both to zero, which sends
                // CalculateTimeout back to the midpoint.
                if (lastAverageActionTime > 0)
                {
                    currentAverageActionTime = (lastAverageActionTime + minTime) * 0.5f;
                }
                else
                {
                    currentAverageActionTime = minTime;
                }
                lastAverageActionTime = minTime;
            }
            else
            {
                currentAverageActionTime = 0;
                lastAverageActionTime = 0;
            }
        }
    }
}
