/*
 * Database entry for a hero slot skill: a base SkillData, a list of mods, and the text entries for
 * upgrade descriptions. OnLoad spawns a copy of the base skill, applies each non-null mod to that
 * copy and then loads it. OnLoadLate and OnUnload act only on that loaded copy; unloading recycles
 * the copy and clears it. GetSkill returns the loaded copy when there is one and otherwise the
 * unmodified base skill.
 */
using System;
using BRINOLIO.Database.EnergySkills;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.GameData;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Database
{

    [Serializable]
    public class HeroSlotSkillInfo : DatabaseMonoItem<HeroSlotSkillInfo>, IProjectDependency
    {

        [Serializable]
        public class UpgradeDescription
        {

            public LocalizationKey keyCaption;
            public LocalizationKey keyValue;
            public LocalizationKey keyValueNoChange;
            public GDFloat gdValue;
            
        }

        [Header("Upgrade Parameters")]
        public UpgradeDescription[] upgradeDescriptions;

        public SkillData skill;
        public SkillDataModificatorBase[] mods;

        private SkillData loadedSkill;
        
        public SkillData GetSkill()
        {

            // Before OnLoad or after OnUnload, callers get the base asset without mods.
            if (this.loadedSkill == null) return this.skill;
            
            return this.loadedSkill;

        }

        public void OnLoad(Action callback = null)
        {
            
            // Mods are applied to the spawned copy, so the base skill stays as configured.
            this.loadedSkill = this.skill.Spawn();
            for (int i = 0; i < mods.Length; ++i)
            {

                var m = this.mods[i];
                // Empty mod slots are skipped.
                if (m == null) continue;

                m.Apply(this.loadedSkill);

            }
            // The callback is handed to the loaded skill's own OnLoad.
            this.loadedSkill.OnLoad(callback);

        }

        public void OnLoadLate()
        {
            
            // Does nothing unless OnLoad has run.
            if (this.loadedSkill == null) return;
            
            this.loadedSkill.OnLoadLate();

        }

        public void OnUnload()
        {
            
            if (this.loadedSkill == null) return;
            
            this.loadedSkill.OnUnload();
            // The copy is recycled and the reference cleared, so GetSkill falls back to the base
            // skill.
            this.loadedSkill.Recycle();
            this.loadedSkill = null;

        }

    }

}
