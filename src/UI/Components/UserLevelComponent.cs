/*
 * Converts total experience into a progress value: Math.GetLevelFromExperience gives level and
 * expForNextLevel, and their float ratio goes to SetValue.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Components
{

    public class UserLevelComponent : ProgressWithParticlesComponent, IUserLevel
    {
        public void SetExperience(int experience)
        {
            int level;
            int expForNextLevel;
            Math.GetLevelFromExperience(experience, out level, out expForNextLevel);

            var value = (float)level / expForNextLevel;

            this.SetValue(value, false, null);
        }
    }
}
