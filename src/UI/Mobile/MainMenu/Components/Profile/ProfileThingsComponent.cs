/*
 * Shows the profile's things in slots, or a placeholder when there are none, and keeps the view
 * live through the profile's ThingChanged event. SetInfo moves the subscription from any earlier
 * profile to the new one and draws at once; OnDeinit drops it.
 */
using System;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.Profile.Things.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Profile
{
	public class ProfileThingsComponent : ButtonComponent
	{
		public ThingsSlotsComponent slots;
		public WindowComponent noElements;

		IProfile userInfo;

		#region implemented abstract members of WindowComponent
		public override void OnDeinit(Action callback)
		{
			base.OnDeinit(callback);
			// userInfo is null when SetInfo was never called, so there is nothing to unsubscribe.
			if (userInfo != null)
			{
				userInfo.RemoveCallback(CallbackEventType.ThingChanged, this.OnThingChanged);
			}
		}
		#endregion

		public void SetInfo(IProfile profile)
		{
			if (userInfo != null)
			{
				userInfo.RemoveCallback(CallbackEventType.ThingChanged, this.OnThingChanged);
			}
			userInfo = profile;
			// Removing before adding keeps repeated SetInfo calls on the same profile from
			// stacking duplicate callbacks.
			this.userInfo.RemoveCallback(CallbackEventType.ThingChanged, this.OnThingChanged);
			this.userInfo.AddCallback(CallbackEventType.ThingChanged, this.OnThingChanged);
			OnThingChanged(profile);
		}

		void OnThingChanged(IProfile profile)
		{
			if (profile.things.Count() == 0)
			{
				noElements.Show();
				slots.Hide();
			} else
			{
				noElements.Hide();
				slots.Show();
				slots.SetInfo(profile.things, null, null);
			}
		}
	}
}
