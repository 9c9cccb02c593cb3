/*
 * Shows a campaign group's title, star progress, chest row and a button for the movie carousel.
 * SetInfo stores the group and must run first, since GenerateChests and DoChestClick read both it
 * and the chest list it resolves. Opening a chest while online rebuilds the chest row from fresh
 * profile data; offline, a no-internet notice is shown instead.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.UI.Other.CarouselMovies;

namespace BRINOLIO.UI.Mobile.Campaign.Campaign.Components
{
	public class MapInfoComponent : WindowComponent
	{
		public TextComponent caption;

		public LinkerComponent progressLinker;

		// Block: 2B8A0CF6-C7F2-46CB-B7F8-FAEBD1715A48
		public ButtonComponent moviesButton;

		// Block: 0CC89BA3-6E3A-4C27-846F-1CFF99F886C8
		public LinkerComponent chestsComponentLinker;

		private CampaignChestsComponent chestsComponent;

		private BRINOLIO.Database.CampaignMapInfo campaignMapInfo;

		private List<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies.Movie> moviesList = new List<BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies.Movie>();

		public void SetInfo(BRINOLIO.Database.CampaignMapInfo campaignMapInfo) {
			this.campaignMapInfo = campaignMapInfo;

			caption.SetText(this.campaignMapInfo.title);

			progressLinker.Get<StarsComponent>().SetInfo(this.campaignMapInfo);

			this.moviesButton.SetCallback(DoClickMovies);

			// Cleared so repeated SetInfo calls do not append the same movies twice.
			moviesList.Clear();

			var list = MapsManager.instance.GetMaps();
			for (int i = 0; i < list.Length; ++i) {
				// A map's movies are locked until it is completed at any complexity; each map adds
				// up to two entries, the start movie before the end movie.
				var isLocked = SocialUtils.GetActive().GetLocalProfile().binData.campaign.IsCompleted(list[i], AIComplexity.Any) == false;
				if (list[i].preferences.movieOnStart != null) {
					moviesList.Add(new BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies.Movie {
						info = list[i].preferences.movieOnStart,
						locked = isLocked
					});
				}
				
				if (list[i].preferences.movieOnEnd != null) {
					moviesList.Add(new BRINOLIO.UI.Other.CarouselMovies.CarouselMoviesScreen.Movies.Movie {
						info = list[i].preferences.movieOnEnd,
						locked = isLocked
					});
				}
				
			}

			// Block: DB9BA548-E2BB-42E0-AA23-4BDBBE9EB7F3
			chestsComponentLinker.Get(ref chestsComponent);
			// Block: 7D35780C-3290-4EF0-A02E-5813498578E3

			GenerateChests(SocialUtils.GetActive().GetLocalProfile());

			// Applies the current offline state once; later changes arrive through OnManualEvent.
			OnOfflineModeChanged(SocialUtils.IsOfflineMode());
		}

		public void GenerateChests(ILocalProfile myProfile) {
			BinData.Campaign.Season season = myProfile.binData.campaign.GetSeason(this.campaignMapInfo.groupId);
			CampaignManager.SeasonData.Season seasonData = CampaignManager.GetSeason(this.campaignMapInfo.groupId);
			BinData.Campaign.Season.Chest[] chests = season.GetChests();
			// Any chest in the profile's season counts as a new chest for the row.
			this.chestsComponent.SetInfo(seasonData, season, chests.Length > 0, this.DoChestClick);
		}

		public override void OnManualEvent<T>(T data) {
			base.OnManualEvent<T>(data);

			if(data is IOfflineModeChanged) {
				OnOfflineModeChanged((data as IOfflineModeChanged).offlineMode);
			}
		}

		public void OnOfflineModeChanged(bool offlineMode) {
		}

		public void DoChestClick(CampaignManager.SeasonData.Season.Chest chestItem) {
			Debug.Log("DoChestClick: " + chestItem.id);

			if (OfflineManager.IsOfflineMode()) {
				OfflineManager.instance.ShowNoInternet(1f);
				return;
			}

			ILocalProfile myProfile = SocialUtils.GetActive().GetLocalProfile();
			// Season data is read again at click time, so the HasChest check sees the profile as
			// it is now, not as it was when the row was built.
			BinData.Campaign.Season season = myProfile.binData.campaign.GetSeason(this.campaignMapInfo.groupId);
			if (season.HasChest(chestItem.id)) {			
				ChestsManager.OpenChestCampaign(season.id, chestItem.id, chestItem.info, delegate(bool result) {
					Debug.Log("Result: " + result);
					if (result) {
						// Only a successful opening redraws the chests; a failure leaves the row
						// unchanged.
						this.GenerateChests(myProfile);
					}
				});
			}
			else {
				Debug.Log("No chest found");
			}
		}

		private void DoClickMovies() {
			// The carousel receives the moviesList built by the last SetInfo.
			UnityEngine.UI.Windows.WindowSystem.Show<CarouselMoviesScreen>(delegate (CarouselMoviesScreen x) {
				x.OnParametersPass(new CarouselMoviesScreen.Movies {
					list = this.moviesList
				});
			});
		}
	}
}
