/*
 * Go button that gates its action on the local profile's hero and energy: the click runs the
 * callback when the hero can play and energy is available (or unlimited), or when the check is
 * bypassed, and otherwise opens the energy panel's charge flow. UpdateState recomputes the label,
 * enabled state and energy panel visibility, and runs again on energy changes, charges and setter
 * calls. Offline mode separately disables the button unless worksInOfflineMode is set. manualState
 * holds the last requested enabled state so the offline rule can combine with it.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using BRINOLIO.UI.Components;
using BRINOLIO.User;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Menu.Components
{
	public class GoButtonComponent : RaceChangedButtonComponent
	{
		private bool manualState;

		public bool worksInOfflineMode;

		private bool manualChanging;

		public LinkerComponent energyPanelLinker;

		public EnergyPanelComponent energyPanel;

		public override void Setup(IComponentParameters parameters)
		{
			base.Setup(parameters);
		}

		public override void OnInit()
		{
			base.OnInit();
			if (this.energyPanelLinker != null)
			{
				this.energyPanelLinker.Get<EnergyPanelComponent>(ref this.energyPanel);
			}
		}

		/// <summary>
		/// Offline state is applied before the energy callback is registered; the callback is
		/// raised at once so the button reflects current energy without waiting for a change.
		/// </summary>
		public override void OnShowBegin()
		{
			base.OnShowBegin();
			this.OnOfflineModeChanged(OfflineManager.IsOfflineMode());
			if (this.energyPanel != null)
			{
				this.energyPanel.SetInfo(new System.Action(this.OnCharge));
				SocialUtils.GetActive().GetLocalProfile(0).AddCallback(CallbackEventType.EnergyChanged, new System.Action<IProfile>(this.OnEnergyChanged));
				SocialUtils.GetActive().GetLocalProfile(0).RaiseCallback(CallbackEventType.EnergyChanged);
				this.SetEnergyState(true);
			}
		}

		/// <summary>
		/// Removes the energy callback added in OnShowBegin, so a hidden button stops reacting to
		/// energy changes.
		/// </summary>
		public override void OnHideBegin()
		{
			base.OnHideBegin();
			if (this.energyPanel != null)
			{
				SocialUtils.GetActive().GetLocalProfile(0).RemoveCallback(CallbackEventType.EnergyChanged, new System.Action<IProfile>(this.OnEnergyChanged));
			}
		}

		/// <summary>
		/// Without an energy panel the callback always runs. With one, it runs when noEnergy or
		/// goAnyway is set, or when the hero can play and the profile has unlimited energy or
		/// energy above zero; otherwise the panel's Charge is called instead.
		/// </summary>
		public override IButtonComponent SetCallback(System.Action callback)
		{
			return base.SetCallback(delegate
			{
				if (this.energyPanel != null)
				{
					ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile(0);
					bool flag = localProfile.GetHeroItem().CanPlay();
					bool flag2 = flag && (localProfile.HasFlag(UserFlags.EnergyUnlim) || localProfile.energy > 0);
					if (this.noEnergy || this.goAnyway || flag2)
					{
						callback();
					}
					else
					{
						this.energyPanel.Charge();
					}
				}
				else
				{
					callback();
				}
			});
		}

		public void SetGoAnyway(bool state)
		{
			this.goAnyway = state;
			this.UpdateState();
		}

		public void SetNoEnergyCheck(bool state)
		{
			this.noEnergy = state;
			this.UpdateState();
		}

		public void SetGoButtonState(bool state)
		{
			this.manualState = state;
			base.SetEnabledState(this.manualState);
		}

		private void OnCharge()
		{
			this.UpdateState();
		}

		private void OnEnergyChanged(IProfile profile)
		{
			this.UpdateState();
		}

		public void SetEnergyState(bool state)
		{
			this.energyPanelLinker.ShowHide(state);
			this.UpdateState();
		}

		/// <summary>
		/// The label uses keyGo under the same condition that lets a click through, and keyCharge
		/// otherwise. The button is enabled when goAnyway is set or the hero can play, regardless
		/// of energy. The energy panel shows only when its linker is visible, the hero can play and
		/// energy is not unlimited. Returns goAnyway or whether the hero can play.
		/// </summary>
		public bool UpdateState()
		{
			bool flag = true;
			ILocalProfile localProfile = SocialUtils.GetActive().GetLocalProfile(0);
			bool flag2 = localProfile.GetHeroItem().CanPlay() == flag;
			bool flag3 = flag2 && (localProfile.HasFlag(UserFlags.EnergyUnlim) || localProfile.energy > 0);
			base.SetText((this.noEnergy || this.goAnyway || flag3) ? this.keyGo : this.keyCharge, new object[0]);
			this.SetGoButtonState(this.goAnyway || flag2);
			if (this.energyPanel != null)
			{
				this.energyPanel.ShowHide(this.energyPanelLinker.IsVisibleSelf() && flag2 != false && !localProfile.HasFlag(UserFlags.EnergyUnlim));
			}
			return this.goAnyway || flag2 == flag;
		}

		public override void OnManualEvent<T>(T data)
		{
			base.OnManualEvent<T>(data);
			if (data is IOfflineModeChanged)
			{
				this.OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);
			}
		}

		/// <summary>
		/// Re-applies the offline rule after interactable changes, except while
		/// OnOfflineModeChanged itself is changing the state.
		/// </summary>
		public override void OnInteractableChanged()
		{
			base.OnInteractableChanged();
			if (this.manualChanging)
			{
				return;
			}
			this.OnOfflineModeChanged(OfflineManager.IsOfflineMode());
		}

		/// <summary>
		/// Enabled only when the button works offline or the app is online, and manualState is
		/// true; for example offline with worksInOfflineMode false gives disabled whatever
		/// manualState is. manualChanging is set around the call so OnInteractableChanged does not
		/// re-enter this method.
		/// </summary>
		public void OnOfflineModeChanged(bool offlineMode)
		{
			bool flag = true;
			this.manualChanging = true;
			bool state;
			if (this.worksInOfflineMode)
			{
				state = true;
			}
			else
			{
				if (!offlineMode)
				{
					state = flag;
				}
				else
				{
					state = false;
				}
			}
			base.SetEnabledState(state && this.manualState == flag);
			this.manualChanging = false;
		}

		public LocalizationKey keyGo;

		public LocalizationKey keyCharge;

		private bool goAnyway;

		private bool noEnergy;
	}
}
