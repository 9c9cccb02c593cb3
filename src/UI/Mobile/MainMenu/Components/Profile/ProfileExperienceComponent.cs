/*
 * Derives level and in-level experience from the profile's total experience in one call and shows
 * them with a progress ratio.
 */
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Profile
{
	public class ProfileExperienceComponent : WindowComponent
	{
		public TextComponent level;
		public TextComponent expValueCurrent;
		public TextComponent expValueTo;
		public ProgressComponent expProgress;

		public void SetInfo(IProfile profile)
		{
			int expValueCurrent;
			int expValueTo;
			int level = BRINOLIO.Math.GetLevelFromExperience(profile.experience, out expValueCurrent, out expValueTo);

			this.level.SetValue(level);
			this.expValueCurrent.SetValue(expValueCurrent);
			this.expValueTo.SetValue(expValueTo);
			// Both values are cast to float so the ratio is fractional: 30 of 120 gives 0.25
			// rather than 0.
			this.expProgress.SetValue((float)expValueCurrent / (float)expValueTo);
		}
	}
}
