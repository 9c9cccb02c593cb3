/*
 * Wraps the first MoraleInfo record from the database, fetched when loading begins. Conversions
 * between morale points, levels and level indices are delegated to that record. The shield, damage
 * and speed getters read a level's percentage values and fall back to 1 for a null level. Only
 * GetLevelFromPoints guards against the record being missing, so the other methods need
 * OnLoadBegin to have run.
 */
using System;
using ME.Events;
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI;

namespace BRINOLIO.Gameplay.Modules {

    [Serializable]
    public class MoraleModule : ModuleBase {

        private Database.MoraleInfo info;

        public int levelsCount => this.info.levelsCount;

        public MoraleModule() { }

        public MoraleModule(Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root) { }

        public override void OnLoadBegin(Action callback) {
            this.info = Database.Managers.DatabaseManager.GetFilteredFirst<Database.MoraleInfo>(null);
            base.OnLoadBegin(callback);
        }

        public Database.MoraleInfo.Level GetLevelFromPoints(float points) {
            if (this.info == null) {
                return null;
            }
            return this.info.GetLevelFromPoints(points);
        }

        public int GetLevelIndexFromPoints(float points, out float currentLevelProgress) {
            return this.info.GetLevelIndexFromPoints(points, out currentLevelProgress);
        }
        
        public float GetMoralePointsFromLevel(float level) {
            return this.info.GetMoralePointsFromLevel(level);
        }
        
        public Database.MoraleInfo.Level GetLevelInfo(int level) {
            return this.info.GetLevelInfo(level);
        }
        
        public float GetPointsForLevel(float level) {
            return this.info.GetPointsForLevel(level);
        }

        /// <summary>
        /// A null level gives 1, a neutral multiplier, so the result of GetLevelFromPoints can be
        /// passed straight in even when no MoraleInfo was loaded.
        /// </summary>
        public float GetShieldPercent(Database.MoraleInfo.Level level) {
            if (level == null) return 1f;
            return level.shieldPercent.Get();
        }
        
        public float GetDamagePercent(Database.MoraleInfo.Level level) {
            if (level == null) return 1f;
            return level.damagePercent.Get();
        }
        
        public float GetSpeedPercent(Database.MoraleInfo.Level level) {
            if (level == null) return 1f;
            return level.speedPercent.Get();
        }                

        public int GetLevelIndex(MoraleInfo.Level level) {
            return this.info.GetLevelIndex(level);
        }

    }
    
}
