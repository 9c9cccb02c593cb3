/*
 * Silence modificator for players: on use it lengthens each affected player's skill cooldown by
 * the length of its own timeout deactivation condition and refreshes their skill panel icons, and
 * it refreshes them again after deactivation.
 */
using System.Linq;
using BRINOLIO.Database.EnergySkills.Conditions;
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PlayersSilence : SkillUnitsModificatorInfoBase
    {
        public override ModificatorBase Create()
        {
            return new Modificator(this);
        }

        public class Modificator : PlayersModificatorBase
        {
            public Modificator(SkillModificatorInfoBase info)
                : base(info)
            { }

            public override bool OnDeactivate()
            {
                // Icons are refreshed only once the base has removed this modificator from the
                // players.
                if (!base.OnDeactivate()) return false;

                this.UpdateIcons();

                return true;
            }

            private void UpdateIcons()
            {
                for (int i = 0; i < this.players.Count; ++i) this.players[i].UpdateSkillPanelIcons();
            }

            protected override bool Use()
            {
                // The timeout is checked before base.Use, so without one the base use never runs
                // and the skill does nothing.
                var deactivationCondition = this.element.deactivateConditionsInfo.OfType<SkillModificatorConditionTimeout>().FirstOrDefault();
                if (deactivationCondition == null) return false;

                if (base.Use() == false) return false;

                var module = Battle.current.skills;
                // Adds the timeout to whatever cooldown remains, e.g. 5 seconds left with a 3
                // second timeout gives 8.
                System.Func<float, float> modifier = (cooldown) => (cooldown + deactivationCondition.time);
                for (int i = 0; i < this.players.Count; ++i)
                {
                    var player = this.players[i];
                    module.ModifyCooldown(player, modifier);
                }

                this.UpdateIcons();

                return true;
            }
        }
    }
}
