/*
 * Reconfigures the battle's AI bots when the action fires. Only bots whose owner matches
 * playersFilter, relative to players.me, are touched. Their objective sources, targets and count
 * are overwritten only where the matching use flag is set.
 */
using UnityEngine;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using static BRINOLIO.Gameplay.Modules.PlayersModule;

namespace BRINOLIO.Database.AI.Actions {
    public class ActionBotAttack : ActionInfoBase {
        [Header("Attack attributes")]
        public PlayersFilter playersFilter;
        public bool useAllUnitsForAttack;

        public bool useSources = false;
        public int[] sources;

        public bool useTargets = false;
        public int[] targets;

        public bool useCount = false;
        public int count;

        public bool disableAttackTesting;

        public override void UseAction(TriggerItem triggerItem) {
            Player player = Battle.current.players.me;
            var bots = Battle.current.ai.list;

            for (int i = 0; i < bots.Count; i++) {
                AIBase bot = bots[i];

                if (!Battle.current.players.CompareMyRelations(player, bot.GetOwner(), playersFilter)) continue;

                if (useSources) {
                    bot.SetObjectiveSources(sources);
                }
                if (useTargets) {
                    bot.SetObjectiveTargets(targets);
                }
                if (useCount) {
                    bot.SetObjectiveCount(count);
                }

                // The flag is inverted, so leaving disableAttackTesting false turns the test on.
                // Both this and useAllUnitsForAttack are written to every matching bot, so even
                // default values overwrite earlier settings.
                bot.SetAttackTestFlag(!disableAttackTesting);
                bot.useAllUnitsForAttack = useAllUnitsForAttack;
            }
        }
    }
}
