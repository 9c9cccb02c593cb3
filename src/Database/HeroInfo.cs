/*
 * Describes a hero as database data: display resources, a link to its next level, cost and
 * experience values, race and energy settings, and arrays of skills and emotions. Loading, late
 * loading and unloading all go through those arrays in the same order, skills before emotions.
 * OnLoad walks the skills first and only then starts the emotions pass, passing the caller's
 * callback on to it.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Database {
    using Types;

    public class HeroInfo : DatabaseServerItemInfo<HeroInfo>, IProjectDependency {

        public int orderIndex;
        [ResourceParameters(ResourceAuto.ControlType.Hide | ResourceAuto.ControlType.Deinit)]
        public ResourceAuto avatarTextureResource = new ResourceAuto();
        [ResourceParameters(ResourceAuto.ControlType.Hide | ResourceAuto.ControlType.Deinit)]
        public ResourceAuto movieTextureResource = new ResourceAuto();
        [ResourceParameters(ResourceAuto.ControlType.Hide | ResourceAuto.ControlType.Deinit)]
        public ResourceAuto mainTextureResource = new ResourceAuto();
        public ResourceAuto soulIcon;
        public ResourceAuto soulIconBack;

        [Header("Next Level")]
        public HeroInfo nextLevel;

        [Header("Info")]
        public GDInt cost;
        public GDInt experienceMin;

        [Header("Values")]
        public RaceInfo race;
        public GDInt maxSkillEnergy;
        public GDFloat energyPerUnit;
        public GDFloat passiveEnergyPerSecond;
        public EmotionInfo[] emotions;
        public HeroSlotSkillInfo[] skills;

        /// <summary>
        /// Indexes skills directly, so skillIndex must lie inside the array. The card resource
        /// comes from the skill returned by that slot.
        /// </summary>
        public ResourceAuto GetCardFront(int skillIndex) {
            return skills[skillIndex].GetSkill().cardFront;
        }

        public ResourceAuto GetCardBack(int skillIndex) {
            return skills[skillIndex].GetSkill().cardBack;
        }

        public void OnLoad(System.Action callback = null) {

            var index = 0;
            // The lambda given first is what starts the emotions pass, and the caller's callback
            // is handed to that inner call. Skills are walked with syncMode true and emotions with
            // syncMode false.
            ME.Utilities.CallInSequence(() => {
                
                Debug.Log(this + " loaded hero skills", this);
                
                ME.Utilities.CallInSequence(callback, this.emotions, (item, c) => {

                    Debug.Log(this + " loaded hero skill " + item, item);

                    item.OnLoad(c);

                }, syncMode: false);

            }, this.skills, (item, c) => {

                item.OnLoad(c);
                ++index;
                
            }, syncMode: true);

        }

        public void OnLoadLate() {

            for (var i = 0; i < this.skills.Length; ++i) {

                this.skills[i].OnLoadLate();

            }

            // emotions is null-checked here and in OnUnload, while skills is assumed to be
            // present.
            if (this.emotions != null) {
                for (var i = 0; i < this.emotions.Length; ++i) {
                    
                    this.emotions[i].OnLoadLate();
                    
                }
            }

        }

        public void OnUnload() {

            // Unloads in the same order as loading: skills first, then emotions.
            for (var i = 0; i < this.skills.Length; ++i) {

                this.skills[i].OnUnload();

            }

            if (this.emotions != null) {
                for (var i = 0; i < this.emotions.Length; ++i) {
                    
                    this.emotions[i].OnUnload();
                    
                }
            }

        }

    }
}
