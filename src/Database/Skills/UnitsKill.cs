/*
 * Kills the units the filter picks around the skill position, after scaling that position by the
 * root's gameplay scale. Each kill is added to the owner's statistics and to
 * skillItem.customCounter.
 */
namespace BRINOLIO.Database.Skills
{
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Modules.Units;
    using BRINOLIO.Gameplay.Scene;

    public class UnitsKill : UnitsFilter<UnitsKill> {

        [UnityEngine.Header("Units Kill")]
        public int maxKills = -1;
        
        protected override void OnActivate()
        {
            base.OnActivate();

            var units = this.GetUnits(this.skillItem.position * this.battle.GetRoot().GetGameplayScale());
            foreach (var unit in units)
            {

                unit.Kill(PlayerStatistic.Key.UnitsDeadBySkills, false, false, false, UnitSoulDrawer.EffectType.None);
                this.owner.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerSkills, 1f);
                this.skillItem.customCounter += 1f;
                // This method does not reset the counter. With maxKills 3 and a counter already at
                // 2, one kill breaks the item and stops the loop.
                if (this.maxKills > 0 && this.skillItem.customCounter >= this.maxKills) {
                    this.skillItem.Break();
                    break;
                }
                
            }
            
        }

    }
    
}
