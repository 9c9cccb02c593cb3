/*
 * Holds a skill's database entry: its type, hints for the bot, card resources, energy cost,
 * special cooldown, excluded zone, the SkillDataElement items it runs and its use sound. It checks
 * a player's energy, reports how ready the skill is, creates SkillItem runtime instances and
 * builds its rich text description. Pool preparation, loading, late loading and unloading are
 * forwarded to each item in turn.
 */
using ME;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using BRINOLIO.Managers;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.MaterialsCollection;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.Database.EnergySkills {
    [Serializable]
    public class SkillData : DatabaseServerMonoItemInfo<SkillData>, IProjectDependency {

        public enum Type : byte {

            Active,
            ActiveWithWorldPoint,

        }

        [Header("Skill Info")]
        public GDEnum type;

        public float time;

        public AISkillAssistant.SkillType botSkill;
        public AISkillAssistant.SkillType[] excludeSkillsTypes;
        public AISkillAssistant.AffectType affectType;

        [Header("Cards View")]
        public ResourceAuto cardBack;
        public ResourceAuto cardFront;

        [Header("Cost")]
        public float energy;

        [Header("Special")]
        public bool isSpecial;
        public GDFloat cooldown;
        /// <summary>
        /// Cooldown cached value
        /// </summary>
        private float _cachedCooldown;
        private bool isCooldownCached = false;
        /// <summary>
        /// The GDFloat is read on first access only; later reads return that stored value.
        /// </summary>
        public float cachedCooldown {
            get {
                if (this.isCooldownCached == false) {
                    this._cachedCooldown = this.cooldown.Get();
                    this.isCooldownCached = true;
                }
                return this._cachedCooldown;
            }
        }

        [Header("Exclude Zones")]
        public ZoneType excludeZoneType = ZoneType.BlindZone;

        public SkillDataElement[] items;
        
        public PlayersFilter sfxPlayersFilter;
        public AudioManager.State sfxOnUse;

        public void PrepareRangeEffectPool() {

            for (int i = 0; i < this.items.Length; ++i) {
                
                this.items[i].PrepareRangeEffectPool();

            }

        }

        /// <summary>
        /// Equal energy counts as enough.
        /// </summary>
        public bool IsEnoughEnergy(Player owner) {

            var energy = owner.skillEnergy;
            var toSpend = this.energy;

            return (toSpend <= energy);

        }

        /// <summary>
        /// For a special skill this is the elapsed share of the owner's special cooldown: cached 10
        /// and owner value 4 give 6 / 10 = 0.6, and just after ResetSpecialCooldown it is 0.
        /// Otherwise it is energy over cost, which is not clamped: 30 of 50 gives 0.6, and 100 of
        /// 50 gives 2.
        /// </summary>
        public float GetReadyValue(Player owner) {

            if (this.isSpecial == true) {
                var cd = UnityEngine.Mathf.Max(0f, this.cachedCooldown - owner.specialSkillCooldown);
                return cd / this.cachedCooldown;
            } else {
                var energy = owner.skillEnergy;
                var toSpend = this.energy;
                return (energy / toSpend);
            }

        }

        public SkillItem Create(BRINOLIO.Gameplay.Modules.SkillsModule module, Player owner, int index, int slotIndex) {

            var item = new SkillItem(module, owner, this, index, slotIndex);
            return item;

        }

        /// <summary>
        /// The type label stays empty when the type matches neither enum value.
        /// </summary>
        public string GetFullText(int size = 30) {

            string result = string.Empty;

            string type = string.Empty;
            if (this.type.Get<Type>() == Type.Active) type = "Active";
            if (this.type.Get<Type>() == Type.ActiveWithWorldPoint) type = "Active (with world point)";
            
            string newLine = Environment.NewLine;
            // Placeholders are {0} title, {1} description, {2} formatted time and {3} type; with
            // time 0 the Time text is left out, but its line breaks remain.
            result = "<color=white><size=" + size.ToString() + ">{0}</size></color>" + newLine +
                     newLine + "{1}" + newLine +
                     newLine + (this.time != 0f ? "<color=yellow>Time: {2}</color>" : string.Empty) + newLine +
                     "<color=cyan>Type: {3}</color>";

            return string.Format(result, this.title, this.description, UnityEngine.UI.Windows.Components.TextComponent.FormatValue(this.time), type);

        }
        
        public void OnLoad(System.Action callback) {

            // Items load one after another, each calling next when it is done; the sound state's
            // OnLoad is the step that receives the outer callback.
            ME.Utilities.CallInSequence(() => this.sfxOnUse.OnLoad(callback), this.items, (item, next) => {

                item.OnLoad(next);

            }, false);

        }

        public void OnLoadLate() {

            foreach (var item in this.items) {

                item.OnLoadLate();

            }

        }

        public void OnUnload() {

            this.sfxOnUse.OnUnload();

            foreach (var item in this.items) {
                
                item.OnUnload();

            }

        }

    }

}
