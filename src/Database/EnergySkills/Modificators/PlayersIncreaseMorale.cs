/*
 * Skill modificator that, when used, raises the morale level of each affected player by
 * increaseLevel and takes moraleCooldown off each player's morale timer. Through
 * IModifiableEffectDuration, moraleCooldown is also the value that effect-duration modifiers read
 * and change.
 */
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PlayersIncreaseMorale : SkillUnitsModificatorInfoBase, IModifiableEffectDuration
    {
        
        public class Modificator : PlayersModificatorBase
        {
            
            public PlayersIncreaseMorale info { get; private set; }

            public Modificator(PlayersIncreaseMorale infoBase) : base(infoBase)
            {
                
                this.info = infoBase;

            }
            
            protected override bool Use()
            {

                if (base.Use() == false) return false;
                
                for (int i = 0; i < this.players.Count; ++i)
                {
                    
                    var player = this.players[i];
                    // The freeze flag is lifted around the change and then restored from
                    // player.values, so a frozen player's morale still rises.
                    var isMoraleFrozen = player.values.isMoraleFrozen;
                    player.isMoraleFrozen = false;
                    player.AddMoraleLevel(this.info.increaseLevel.Get());
                    // A timer at 10 with a cooldown of 3 drops to 7.
                    player.moraleTimer -= info.moraleCooldown;
                    player.isMoraleFrozen = isMoraleFrozen;

                }

                return true;

            }

            public override ModificatorBase Clone()
            {

                // The copy keeps the same info reference.
                if (base.Clone() is not Modificator modificator) return null;
                modificator.info = this.info;
                return modificator;

            }

        }

        public override ModificatorBase Create()
        {

            return new PlayersIncreaseMorale.Modificator(this);

        }

        public GDInt increaseLevel;
        public float moraleCooldown;
        
        /// <summary>
        /// All three duration properties read and write moraleCooldown, so setting any one of them
        /// sets all three.
        /// </summary>
        public float effectDuration { get => this.moraleCooldown; set => this.moraleCooldown = value; }
        public float effectDurationFromValue { get => this.moraleCooldown; set => this.moraleCooldown = value; }
        public float effectDurationToValue { get => this.moraleCooldown; set => this.moraleCooldown = value; }

    }

}
