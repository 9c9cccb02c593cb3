/*
 * Drives one hero button in the heroes grid: it shows the hero's small icon, enables or disables
 * the button from its locked flag, and greys it out with a material when locked. Lock and Unlock
 * change that flag and the button, then rerun SetInfo with the stored hero. While shown, it
 * listens for the local profile's HeroBought event and reapplies the same info.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
	public class HeroComponent : RaceChangedButtonComponent
	{
		public bool specialButton;
		public ImageComponent selectedImage;
		public GameObject levelContainer;
		public GameObject freeContainer;

		public Material grayscale;

		private HeroInfo info;

		private HeroesGridComponent.GenerateType generateType;

		private bool locked;

		public void SetInfo(HeroInfo info, HeroesGridComponent.GenerateType generateType)
		{
			this.info = info;
			this.generateType = generateType;

			// With no hero, the icon, enabled state and hover callback are left as they were.
			if (this.info != null)
			{
				this.SetImage(this.info.GetIcon(IconSize.Small));
				this.GetImageSource().enabled = true;

				this.SetEnabledState(this.locked == false);

				this.SetCallbackHover(this.OnHover);
			}
		}

		private void OnHover(bool state)
		{
		}

		public void Unlock()
		{
			this.locked = false;
			this.button.enabled = true;
			this.button.interactable = true;
			this.SetMaterial(null, false);

			this.SetInfo(this.info, this.generateType);
		}

		public void Lock()
		{
			this.locked = true;

			this.button.interactable = false;
			this.button.enabled = false;

			this.SetMaterial(this.grayscale, false);

			this.SetInfo(this.info, this.generateType);

			this.freeContainer.SetActive(false);
		}

		public void OnSelect()
		{
		}

		public void UpdateInfo(IProfile profile)
		{
			this.SetInfo(this.info, this.generateType);
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();

			var localProfile = SocialUtils.GetActive().GetLocalProfile(0);
			// Registered at show begin and removed only at hide end, so a purchase during the hide
			// animation still refreshes the button.
			localProfile.AddCallback(CallbackEventType.HeroBought, this.UpdateInfo);
		}

		public override void OnHideEnd()
		{
			base.OnHideEnd();

			var localProfile = SocialUtils.GetActive().GetLocalProfile(0);
			localProfile.RemoveCallback(CallbackEventType.HeroBought, this.UpdateInfo);
		}

		public override void OnRaceChanged(IRaceInfo info)
		{
		}

	}
}
