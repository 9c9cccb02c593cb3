/*
 * On activation, immediately deactivates the owning skill for this battle and skill item.
 */
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.Skills {
    using Gameplay.Modules;
    using Gameplay.Scene;
    public class SkillRevertOnBegin : SkillInfoElement<SkillRevertOnBegin> {

        protected override void OnActivate() {

            this.skillItem.skill.Deactivate(this.battle, this.skillItem);

        }

    }

}
