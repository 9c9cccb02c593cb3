/*
 * Shows the player's level, computed by Math.GetLevelFromExperience from the profile's experience
 * points.
 */
using System;
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.NewLevel.Components
{
    using BRINOLIO.Managers.SocialPlatforms;

    public class LevelComponent : UI_W.WindowComponent
    {
        // Attributes
        public UI_WC.TextComponent number;

        /// <summary>
        /// Takes the same profile and award pair as the other level-up components; only the
        /// experience is read.
        /// </summary>
        public void SetInfo(ILocalProfile userInfo, BRINOLIO.Database.AwardInfo awardInfo)
        {
            this.number.SetValue(Math.GetLevelFromExperience(userInfo.experience));
        }
    }
}
