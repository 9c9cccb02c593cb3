/*
 * Skill modificator that, when used, evens out morale across the living players it affects. In
 * Points mode it averages raw morale points. In Stars mode it averages star counts and turns the
 * mean back into points for each player separately.
 */
using System.Linq;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public class PlayersAverageMorale : SkillUnitsModificatorInfoBase
    {

        public enum AverageType
        {
            Stars,
            Points
        }

        public AverageType averageType;

        public override ModificatorBase Create()
        {

            return new PlayersAverageMorale.Modificator(this);

        }

        public class Modificator : PlayersModificatorBase
        {
            
            public PlayersAverageMorale info { get; private set; }

            public Modificator(PlayersAverageMorale infoBase) : base(infoBase)
            {
                
                this.info = infoBase;

            }

            protected override bool Use()
            {

                // When the base use fails, no player's morale changes.
                if (base.Use() == false) return false;

                var validPlayers = this.players.Where(x => x.dead == false).ToList();

                // With no living players there is nothing to average, but the use still counts as
                // successful.
                if (validPlayers.Count == 0) return true;

                if (info.averageType == AverageType.Points)
                {

                    var moralePoints = validPlayers.Sum(x => x.GetMoralePoints());
                    // Each living player gets the mean; players at 30 and 50 points both end at
                    // 40.
                    moralePoints /= validPlayers.Count;
                    for (int i = 0; i < validPlayers.Count; ++i)
                    {

                        var player = validPlayers[i];
                        player.SetMoralePoints(moralePoints);

                    }
                    
                } else if (info.averageType == AverageType.Stars)
                {

                    // Star counts are cast to float so the mean can be fractional; 2 and 3 stars
                    // give 2.5, which GetMoralePointsFromLevel converts into points per player.
                    var moraleStars = validPlayers.Sum(x => (float)x.GetMoraleStarsCount());
                    moraleStars /= validPlayers.Count;
                    for (int i = 0; i < validPlayers.Count; ++i)
                    {
                        
                        var player = validPlayers[i];
                        var starPoints = player.GetMoralePointsFromLevel(moraleStars);
                        // The freeze flag is cleared around the write and then restored from
                        // player.values, so a frozen player's morale is still set.
                        var isMoraleFrozen = player.values.isMoraleFrozen;
                        player.isMoraleFrozen = false;
                        player.SetMoralePoints(starPoints);
                        player.isMoraleFrozen = isMoraleFrozen;

                    }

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

    }

}
