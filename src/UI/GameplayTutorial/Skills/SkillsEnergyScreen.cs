/*
 * A tutorial screen that polls the local player's skill energy every LateUpdate and completes once
 * it reaches needEnergy. Polling happens only while a battle is current.
 */
namespace BRINOLIO.UI.GameplayTutorial.Skills
{
    using UnityEngine.UI.Windows;
    using BRINOLIO.Database;
    using BRINOLIO.Gameplay;
    using BRINOLIO.Gameplay.Scene;
    using BRINOLIO.Database.EnergySkills;
    using BRINOLIO.UI.GameplayTutorial;

    public class SkillsEnergyScreen : TutorialScreenBase
    {
        /// <summary>
        /// A negative value means unset, and OnEmptyPass then falls back to the inspector's
        /// waitForEnergy. If both stay at -1, the check passes for any energy of -1 or more.
        /// </summary>
        private float needEnergy = -1;

        public float waitForEnergy = -1;

        public void OnParametersPass(float needEnergy = -1)
        {
            this.needEnergy = needEnergy;

            this.OnEmptyPass();
        }

        public override void OnEmptyPass()
        {
            base.OnEmptyPass();

            if (this.needEnergy < 0)
            {
                this.needEnergy = this.waitForEnergy;
            }
        }

        public void LateUpdate()
        {
            if (Battle.current != null)
            {
                var current = Battle.current.players.me.skillEnergy;

                if (current >= this.needEnergy)
                {
                    this.Complete();
                }
            }
        }
    }
}
