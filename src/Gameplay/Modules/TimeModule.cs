/*
 * Lets gameplay code check whether enough network time has passed since a given tick.
 */
using BRINOLIO.UI.Gameplay;


namespace BRINOLIO.Gameplay.Modules {

    [System.Serializable]
    public class TimeModule : ModuleBase {

        public TimeModule(Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root) { }
        
        /// <summary>
        /// Converts the tick gap to time. For example, 10 ticks × 0.05 = 0.5 &gt; 0.4 gives true;
        /// an exactly equal value gives false.
        /// </summary>
        public bool IsPast(long lastEventTick, float deltaTime) {

            if ((this.battle.GetTick() - lastEventTick) * this.battle.network.GetTickTime() > deltaTime) {
                
                return true;
                
            }
            
            return false;
            
        }
        
    }
}
