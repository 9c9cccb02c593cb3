/*
 * Shows a profile's things through a slots component, or the noElements view when the profile has
 * none. It listens for ThingChanged on the profile so the view redraws on changes. It unsubscribes
 * from the previous profile when SetInfo is called again and on deinit.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ProfilePopup.Components
{
	public class ThingsBlockComponent : BlockComponentBase
	{
		public Things.ThingsSlotsComponent slots;
		public WindowComponent noElements;
		private IProfile userInfo;

		public override void OnDeinit(Action callback)
		{
			base.OnDeinit(callback);

			if (userInfo != null)
			{
				userInfo.RemoveCallback(CallbackEventType.ThingChanged, this.OnThingChanged);
			}
		}

		public override void SetInfo(IProfile profile)
		{
			base.SetInfo(profile);
			
			if (userInfo != null)
			{
				userInfo.RemoveCallback(CallbackEventType.ThingChanged, OnThingChanged);
			}
			userInfo = profile;
			
			// Removing before adding keeps a repeated SetInfo with the same profile from
			// registering the handler a second time.
			userInfo.RemoveCallback(CallbackEventType.ThingChanged, OnThingChanged);
			userInfo.AddCallback(CallbackEventType.ThingChanged, OnThingChanged);
			
			this.OnThingChanged(profile);
		}

		private void OnThingChanged(IProfile profile)
		{
			if (profile.things.Count() == 0)
			{
				noElements.Show();
				slots.Hide();
			}
			else
			{
				noElements.Hide();
				slots.Show();
				// Null selection and null callback make the slots display only.
				slots.SetInfo(profile.things, null, null);
			}
		}
	}
}
