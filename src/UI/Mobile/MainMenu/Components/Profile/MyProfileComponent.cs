/*
 * On show, fills the profile card with the local user's profile, but only when no profile has been
 * set yet.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Profile
{
	public class MyProfileComponent : ProfileComponent
	{
		#region implemented abstract members of WindowComponent

		public override void OnShowBegin()
		{
			if (this.profile == null)
			{
				this.SetInfo(SocialUtils.GetActive().GetLocalProfile(), true);
			}

			base.OnShowBegin();
		}

		#endregion
	}
}
