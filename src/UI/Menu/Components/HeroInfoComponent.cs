/*
 * Shows a hero's header and main image and hides itself when given no hero. SetInfo skips repeated
 * calls for the same hero unless forced, and clearing heroInfo on hide makes the next SetInfo
 * after a re-show apply in full. While shown it is subscribed to the local profile's HeroChanged
 * event.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
	using BRINOLIO.Managers;
	using BRINOLIO.Managers.SocialPlatforms;
	using BRINOLIO.Database;

	public class HeroInfoComponent : WindowComponent
    {
		public ImageComponent heroView;

		public LinkerComponent headerLink;

		public TextComponent hireTill;
		private AllianceComponent header;

		private HeroInfo heroInfo;
		public override void OnInit()
		{
			base.OnInit();
			if (this.headerLink != null)
			{
				this.headerLink.Get<AllianceComponent>(ref this.header);
			}
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();
			// Removing before adding keeps a single registration if OnShowBegin runs twice without
			// a hide in between.
			SocialUtils.GetActive().GetLocalProfile(0).RemoveCallback(CallbackEventType.HeroChanged, new System.Action<IProfile>(this.OnHeroChanged));
			SocialUtils.GetActive().GetLocalProfile(0).AddCallback(CallbackEventType.HeroChanged, new System.Action<IProfile>(this.OnHeroChanged));
			// Raises the charge-time event rather than HeroChanged, for the profile's other
			// listeners.
			SocialUtils.GetActive().GetLocalProfile(0).RaiseCallback(CallbackEventType.HeroChargeTimeChanged);
		}

		public override void OnHideBegin()
		{
			base.OnHideBegin();
			SocialUtils.GetActive().GetLocalProfile(0).RemoveCallback(CallbackEventType.HeroChanged, new System.Action<IProfile>(this.OnHeroChanged));
			this.heroInfo = null;
		}

		/// <summary>
		/// The comparison is by reference, so passing the same HeroInfo instance again does nothing
		/// unless forced is true.
		/// </summary>
		public void SetInfo(HeroInfo heroInfo, bool forced = false)
		{
			bool changed = this.heroInfo != heroInfo;
			if (!changed && !forced)
			{
				return;
			}
			this.heroInfo = heroInfo;
			if (this.heroInfo != null)
			{
				if (this.header != null)
				{
					this.header.SetInfo(heroInfo);
				}
				if (this.heroView != null)
				{
					if (this.playMovieTexture)
					{
						this.heroView.SetImage(this.heroInfo.mainTextureResource, null, null, null);
					}
					else
					{
						this.heroView.SetImage(this.heroInfo.mainTextureResource, null, null, null);
					}
				}
				// Passes whether the hero actually changed to Show.
				this.Show(changed);
			}
			else
			{
				this.Hide();
			}
			this.OnHeroChanged(SocialUtils.GetActive().GetLocalProfile(0));
		}

		private void OnHeroChanged(IProfile profile)
		{
		}

		public bool playMovieTexture = true;
    }
}
