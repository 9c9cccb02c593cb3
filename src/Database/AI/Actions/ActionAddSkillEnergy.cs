/*
 * When the action fires, adds energy (100 by default) to the skillEnergy of the battle's
 * players.me. Unless resetCoolDown is off, it also resets that player's skill cooldown.
 */
using UnityEngine;
using BRINOLIO.Gameplay;
using BRINOLIO;

namespace BRINOLIO.Database.AI.Actions {
    public class ActionAddSkillEnergy : ActionInfoBase {
        public float energy = 100;
        public bool resetCoolDown = true;

        public override void UseAction(TriggerItem triggerItem) {
            Player player = Battle.current.players.me;
            player.skillEnergy += energy;

            if (resetCoolDown) {
                Battle.current.skills.ResetCooldown(player);
            }
        }
    }
}
