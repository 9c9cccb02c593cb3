/*
 * A tutorial screen that completes when the local player uses a given skill, optionally only if
 * that use hit a given building or reached enough units. The skill id comes from parameters or
 * from waitForSkillId, is resolved to SkillData on show, and the onSkillUsed listener is held
 * until hide end.
 */
namespace BRINOLIO.UI.GameplayTutorial.Skills
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.UI.GameplayTutorial.SkillsEnergy;
    using System.Linq;
    using BRINOLIO.Database.EnergySkills;
    using BRINOLIO.UI.GameplayTutorial;

    public class SkillsScreen : TutorialScreenBase
    {
        private SkillData skill;
        private long skillId = -1;

        public long waitForSkillId = -1;

        public float setEnergyOnComplete = -1;
        public int buildingIndexAffected = -1;
        public int unitsCountAffected = -1;

        public void OnParametersPass(long skillId = -1)
        {
            this.skillId = skillId;

            this.OnEmptyPass();
        }

        public override void OnEmptyPass()
        {
            base.OnEmptyPass();

            // -1 means no id was passed, so the inspector value is used instead.
            if (this.skillId == -1)
            {
                this.skillId = this.waitForSkillId;
            }
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.skill = Battle.current.skills.GetInfo(this.skillId);

            Battle.current.players.me.onSkillUsed.AddListener(this.OnSkillUsed);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            if (Battle.current != null)
                Battle.current.players.me.onSkillUsed.RemoveListener(this.OnSkillUsed);
        }

        private void OnSkillUsed(Player owner, SkillItem skillItem)
        {
            // If no SkillData was resolved, any skill counts.
            if (this.skill == null || this.skill == skillItem.skillData)
            {
                // Both filters are off at their -1 defaults. For example, unitsCountAffected 3
                // rejects a use that reached only 2 units.
                if (this.buildingIndexAffected >= 0 && !Battle.current.skills.GetLastAffectedBuildings().Contains(this.buildingIndexAffected))
                    return;

                if (this.unitsCountAffected > 0 && Battle.current.skills.lastAffectedUnitsCount < this.unitsCountAffected)
                    return;

                // Energy is overwritten, not added, before completing; a value of 0 or less leaves
                // it unchanged.
                if (this.setEnergyOnComplete > 0.0f)
                {
                    Battle.current.players.me.skillEnergy = this.setEnergyOnComplete;
                }

                this.Complete();
            }
        }
    }
}
