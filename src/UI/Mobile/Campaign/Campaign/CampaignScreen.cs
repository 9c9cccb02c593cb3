/*
 * Shows one campaign map group. The caller hands over the group and an optional map to center on.
 * OnInit binds the back button and map container, starts LoadMap, then pauses until
 * ShowAfterAnimation resumes. LoadMap loads the map view into the container once, fills it through
 * SetInfo, remembers the group in PlayerPrefs, and shows the map and then the container. While
 * RegisterEvents is in effect, profile data changes re-run SetInfo. Clicking a point opens the map
 * info screen for maps that are open and the shop for the rest.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo;
using BRINOLIO.UI.Mobile.ShopCampaign;
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Campaign.Campaign
{
	public class CampaignScreen : CampaignScreenBase
	{
		// Block: 104BB6C2-F0CC-4679-A031-761343CAD3B1
		#region Vars
		private UnityEngine.UI.Windows.Components.ButtonComponent backButton;
		#endregion

		// Block: 8569EDF5-9965-457B-8BDB-6C20980943D4
		private BRINOLIO.Database.CampaignMapInfo mapGroupInfo;
		#region Components
		public BRINOLIO.Menu.CampaignTab.Components.Map.MapComponent map;
		private WindowLayoutElement mapContainer;
		#endregion
		// Block: F6EA8F2C-FC4F-4E35-A1C7-2FA5DC822E63
		private Database.MapBaseInfo centerMapTo;

		/// <summary>
		/// Must run before OnInit, because LoadMap dereferences mapGroupInfo; centerMapTo may be
		/// null.
		/// </summary>
		public void OnParametersPass(BRINOLIO.Database.CampaignMapInfo mapGroupInfo, MapBaseInfo centerMapTo) {
			this.mapGroupInfo = mapGroupInfo;
			this.centerMapTo = centerMapTo;
		}
		public override void OnInit() {
			// Block: D88BC4EE-205C-41AD-A0CC-54EF2B01ED1A
			base.OnInit();
			#region Components
			this.GetLayoutComponent(out backButton);
			#endregion
			#region Callbacks
			this.backButton.SetCallback(events.backButtonBehaviour.Call);
			#endregion
			#region Containers
			this.mapContainer = this.GetLayoutContainer(LayoutTag.Tag3);
			#endregion
			// Block: 614325C7-3728-4623-93E6-649BFDE4E3A3
			LoadMap();
			// Paired with Resume in ShowAfterAnimation.
			Pause();
		}

		#region Events
		/// <summary>
		/// Pair with UnregisterEvents so the profile stops calling SetInfo on this screen.
		/// </summary>
		public void RegisterEvents() {
			ILocalProfile profile = SocialUtils.GetActive().GetLocalProfile();

			profile.AddCallback(CallbackEventType.BinDataChanged, SetInfo);
		}

		public void UnregisterEvents() {
			ILocalProfile profile = SocialUtils.GetActive().GetLocalProfile();

			profile.RemoveCallback(CallbackEventType.BinDataChanged, SetInfo);
		}
		#endregion

		public void SetInfo(IProfile profile) {
			// The last flag is true only when no map was given to center on.
			this.map.Init(mapGroupInfo, delegate (CellComponent item) {
			}, OnMapClick, this.centerMapTo == null);
		}

		public void OnShowMap() {
			this.map.CenterTo(this.centerMapTo, true);
		}

		public void ShowAfterAnimation() {
			Resume();
		}

		public void LoadMap() {
			MapComponent mapComponent = this.mapGroupInfo.GetView();
			var profile = SocialUtils.GetActive().GetLocalProfile();

			// Shared completion step for both the async load and the already-loaded case; the null
			// check stops it when the load left no map assigned.
			Action onLoaded = delegate () {
				if (this.map == null) {
					return;
				}

				SetInfo(profile);

				PlayerPrefs.SetInt("CampaignTabScreen.Group", mapGroupInfo.groupId);

				this.map.Show(delegate () {
					OnShowMap();
					this.mapContainer.Show(delegate () {
					}, true);
				}, true);
			};
			// The view is loaded only while map is unset; later calls reuse the stored map.
			if (this.map == null) {
				this.mapContainer.Load(mapComponent, delegate (MapComponent component) {
					this.map = component;
					onLoaded();
				}, delegate (WindowObjectElement c) {
				}, true);
			}
			else {
				onLoaded();
			}
		}

		private void OnMapClick(BRINOLIO.Database.CampaignMapInfo campaignMapInfo, PointComponent pointComponent) {
			if (CampaignManager.IsOpened(campaignMapInfo, pointComponent.map)) {
				UnityEngine.Debug.Log("OnMapClick: " + pointComponent.map);
				UnityEngine.UI.Windows.WindowSystem.Show<CampaignMapInfoScreen>(delegate (CampaignMapInfoScreen x) {
					x.OnParametersPass(pointComponent.map, delegate (AIComplexity complexity, int heroId, int heroLevel) {
						UnityEngine.Debug.Log("DoBattle: " + complexity + ", " + heroId + ", " + heroLevel + " >> " + pointComponent.map);
						CampaignManager.StartMap(campaignMapInfo, pointComponent.map, complexity, pointComponent.maxComplexity, heroId, heroLevel, null, true);
					});
				});
			}
			else {
				UnityEngine.UI.Windows.WindowSystem.Show<ShopCampaignScreen>(delegate (ShopCampaignScreen x) {
					x.OnParametersPass(delegate (bool result) {
						if (result) {
							// After a true result the click is retried, so IsOpened is checked
							// again: an opened map now shows the info screen, otherwise the shop
							// opens again.
							OnMapClick(campaignMapInfo, pointComponent);
						}
					});
				});
			}
		}
	}
}
