/*
 * Keeps the campaign's session state: the season chest tables, the sorted campaign map groups, the
 * map, difficulty and hero of the current run, and a tutorial window sequence. Season data is
 * fetched from the server after authentication and wrapped in SeasonData, whose chests each cover
 * a band of stars. StartMap tears down any previous run through SetInactive, stores the run in
 * instance fields and hands matching parameters to the waiting screen; a victory reports progress
 * through SetCompleted, which falls back to a local record when the request fails. Unlock checks
 * combine profile flags, purchases, previous points and rating thresholds from game data.
 */
namespace BRINOLIO.Managers
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using Database;
	using Database.Managers;
	using Database.Map;
	using Multiplayer;
	using ServerApi;
	using UI.BattlePreparing.Waiting;
	using UI.GameplayTutorial;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI.Windows;
	using UnityEngine.UI.Windows.Plugins.Analytics;
	using UnityEngine.UI.Windows.Plugins.GameData;
	using UnityEngine.UI.Windows.Plugins.Localization;

	public class CampaignManager : BaseManager<CampaignManager>
	{
		/// <summary>
		/// Client-side copy of the server's season data, built once from the transfer object in
		/// InitializeAfterAuth.
		/// </summary>
		[Serializable]
		public class SeasonData
		{
			[Serializable]
			public class Season
			{
				[Serializable]
				public class Chest
				{
					public int id;
					public int clientId;
					public int starsMin;
					public int starsMax;
					public ChestInfo info;

					/// <summary>
					/// previousStars is the upper bound of the preceding chest, so the bands of one
					/// season follow on from each other with no gap.
					/// </summary>
					public Chest(int previousStars, CampaignSeasonDataTO.ChestTO data)
					{
						this.id = data.id;
						this.clientId = data.clientId;
						this.starsMax = data.stars;
						this.starsMin = previousStars;
						this.info = DatabaseManager.GetFilteredFirst<ChestInfo>(x => x.clientId == this.clientId);
					}
				}

				public int id;
				public int stars;
				public Chest[] chests;

				/// <summary>
				/// Chests keep the server's order, and each chest's lower bound is the previous
				/// chest's starsMax, starting from 0. With thresholds 10 and 25 the bands are
				/// (0,10] and (10,25].
				/// </summary>
				public Season(CampaignSeasonDataTO.SeasonTO data)
				{
					this.id = data.id;
					this.stars = data.stars;
					int prevStars = 0;
					this.chests = new Chest[data.chests.Length];
					for (int i = 0; i < this.chests.Length; ++i)
					{
						this.chests[i] = new Chest(prevStars, data.chests[i]);
						prevStars = this.chests[i].starsMax;
					}
				}
				
				public Chest GetChest(int id)
				{
					return this.chests.FirstOrDefault(x => x.id == id);
				}

				/// <summary>
				/// The lower bound is exclusive and the upper bound inclusive. With bands (0,10]
				/// and (10,25], 10 stars gives the first chest, 11 gives the second, and 0 or 26
				/// give null.
				/// </summary>
				public Chest GetChestByStars(int stars)
				{
					return this.chests.FirstOrDefault(x => stars > x.starsMin && stars <= x.starsMax);
				}
			}

			public Season[] items;

			public SeasonData(CampaignSeasonDataTO data)
			{
				this.items = new Season[data.seasons.Length];
				for (int i = 0; i < this.items.Length; ++i)
				{
					this.items[i] = new Season(data.seasons[i]);
				}
			}

			public Season GetSeason(int id)
			{
				return this.items.FirstOrDefault(x => x.id == id);
			}
		}

		/// <summary>
		/// Null until InitializeAfterAuth gets a successful response, so the static season lookups
		/// need that step to have finished.
		/// </summary>
		private SeasonData seasonData;
		private bool isActive;
		private CampaignMapInfo[] campaignMaps;
		private TipInfo[] tipsInfo;
		/// <summary>
		/// Starts as true; Play does nothing while this is false.
		/// </summary>
		private bool isTutorialActive = true;

		private MapTutorialModule currentTutorial;
		/// <summary>
		/// Index of the tutorial window shown last. -1 means none has been shown yet, and the next
		/// Play then resets the tutorial and shows window 0.
		/// </summary>
		private int currentWindowIndex = -1;
		private TutorialScreenBase lastWindow;

		private CampaignMapInfo campaignMapInfo;
		private MapBaseInfo mapInfo;
		/// <summary>
		/// Set together with mapInfo by StartMap, but SetInactive never clears it, so it still
		/// holds the last started map after the run ends.
		/// </summary>
		private MapBaseInfo lastMapInfo;
		private AIComplexity complexity;
		private AIComplexity complexityMax;
		private int heroId;
		private int heroLevel;
		private Action onVictory;

		/// <summary>
		/// While true, SetInactive keeps the run state (active flag, window index, map, victory
		/// callback) but still closes the tutorial window.
		/// </summary>
		private bool inactiveSupressed;

		public override IEnumerator InitializeLate(System.Action callback)
		{
			this.tipsInfo = DatabaseManager.GetFiltered<TipInfo>();
			this.currentWindowIndex = -1;
			OfflineManager.onModeChanged += this.OnOfflineModeChanged;
			SocialUtils.GetActive().GetLocalProfile().AddCallback(SocialPlatforms.CallbackEventType.TestVariantChanged, this.OnTestVariantChanged);
			// Called once directly so that campaignMaps is filled before any variant-change event
			// fires.
			this.OnTestVariantChanged(SocialUtils.GetActive().GetLocalProfile());

			yield return base.InitializeLate(callback);
		}

		public override IEnumerator InitializeAfterAuth(Action callback)
		{
			bool loaded = false;
			// The callback can run in a later frame; the loop below yields each frame until the
			// success branch sets loaded.
			NetworkManager.GetCampaignSeasonData(response => {
				if (!response.WithError())
				{
					this.seasonData = new SeasonData(response.data);
					loaded = true;
				} else {
					Debug.LogError(response.error.text);
					GameManager.RaiseError(response);
				}
			});

			while(!loaded)
			{
				yield return false;
			}
			// Base initialization is reached only after a successful response, so a failed request
			// stops it here.
			yield return base.InitializeAfterAuth(callback);
		}

		/// <summary>
		/// Rebuilds the map group list in sortingOrder; the profile argument is not read.
		/// </summary>
		private void OnTestVariantChanged(SocialPlatforms.IProfile profile)
		{
			var list = DatabaseManager.GetFiltered<CampaignMapInfo>();
			var sortedList = list.OrderBy(x => x.sortingOrder);
			this.campaignMaps = sortedList.ToArray();
		}

		private void OnOfflineModeChanged(bool offlineMode)
		{
			// Going back online pushes any campaign results that were recorded while offline.
			if (offlineMode == false) CampaignManager.TryToSendOfflineCache();
		}

		public static CampaignManager.SeasonData.Season.Chest GetSeasonChest(int seasonId, int chestId)
		{
			var season = CampaignManager.instance.seasonData.GetSeason(seasonId);
			return season.GetChest(chestId);
		}

		public static SeasonData.Season GetSeason(int id)
		{
			return CampaignManager.instance.seasonData.GetSeason(id);
		}

		/// <summary>
		/// Returns an item for every hero in allHeroes, and through locked a separate item for each
		/// hero that is missing from availableHeroes.
		/// </summary>
		public static HeroesManager.HeroItem[] GetHeroes(MapBaseInfo mapInfo, out HeroesManager.HeroItem[] locked)
		{
			var list = new List<HeroesManager.HeroItem>();
			var lockedList = new List<HeroesManager.HeroItem>();
			foreach (var each in mapInfo.campaign.allHeroes)
			{
				if (mapInfo.campaign.availableHeroes.Contains(each) == false)
				{
					lockedList.Add(new HeroesManager.HeroItem(each));
				}
			}

			foreach (var each in mapInfo.campaign.allHeroes)
			{
				list.Add(new HeroesManager.HeroItem(each));
			}

			locked = lockedList.ToArray();
			return list.ToArray();
		}

        public static CampaignMapInfo[] GetCampaignMapInfoGroups()
        {
            return CampaignManager.instance.campaignMaps;
        }

        public static CampaignMapInfo GetCampaignMapInfoById(int id)
        {
            // Matches on groupId, not on any other id field, and returns null when no group
            // matches.
            return CampaignManager.instance.campaignMaps.FirstOrDefault(x => x.groupId == id);
        }

        public static float GetCampaignMapProgress(CampaignMapInfo campaignGroup)
        {
            return SocialUtils.GetActive().GetLocalProfile().binData.campaign.GetProgress(campaignGroup);
        }

		public static CampaignMapInfo GetMapGroupInfo()
		{
			return CampaignManager.instance.campaignMapInfo;
		}

		public static MapBaseInfo GetMapInfo()
		{
			return CampaignManager.instance.mapInfo;
		}

		public static MapBaseInfo GetLastMapInfo()
		{
			return CampaignManager.instance.lastMapInfo;
		}

		/// <summary>
		/// Returns null both when the view has no next map and when the next map is not opened;
		/// complexityMax comes from the view in either case.
		/// </summary>
		public static MapBaseInfo GetNextMapInfo(out AIComplexity complexityMax)
		{
			var nextMap = CampaignManager.instance.campaignMapInfo.GetView().GetNextMapInfo(CampaignManager.instance.mapInfo, out complexityMax);
			return nextMap != null && CampaignManager.IsOpened(CampaignManager.instance.campaignMapInfo, nextMap) == true ? nextMap : null;
		}

		/// <summary>
		/// With no next map this returns true, so callers cannot use it to tell whether a next map
		/// exists; HasNextMap answers that.
		/// </summary>
		public static bool IsNextOpened()
		{
			var nextMap = CampaignManager.instance.campaignMapInfo.GetView().GetNextMapInfo(CampaignManager.instance.mapInfo);
			if (nextMap == null) return true;
			return CampaignManager.IsOpened(CampaignManager.instance.campaignMapInfo, nextMap);
		}

		public static bool HasNextMap()
		{
			var nextMap = CampaignManager.instance.campaignMapInfo.GetView().GetNextMapInfo(CampaignManager.instance.mapInfo);
			if (nextMap != null) return true;
			return false;
		}

		/// <summary>
		/// Prefers a random tip bound to the current map; if none matches, it picks from the tips
		/// that ConstainsMap accepts with returnByDefault. Outside a campaign run, or when no tip
		/// qualifies, it returns the default key.
		/// </summary>
		public static LocalizationKey GetTipText()
		{
			if (CampaignManager.IsActive() == true)
			{
				var mapInfo = CampaignManager.GetMapInfo();
				var tipsInfo = CampaignManager.instance.tipsInfo;
				var tip = tipsInfo.Where(x => x.ConstainsMap(mapInfo) == true).Shuffle().FirstOrDefault();
				if (tip == null)
				{
					tip = tipsInfo.Where(x => x.ConstainsMap(mapInfo, returnByDefault: true) == true).Shuffle().FirstOrDefault();
				}
				if (tip != null) return tip.GetText();
			}
			return default(LocalizationKey);
		}

		public static AIComplexity GetLastComplexity()
		{
			return CampaignManager.instance.complexity;
		}

		public static AIComplexity GetLastMaxComplexity()
		{
			return CampaignManager.instance.complexityMax;
		}

		public static void SuppressInactive(bool state)
		{
			CampaignManager.instance.inactiveSupressed = state;
		}

		/// <summary>
		/// Leaves any multiplayer room before the campaign run begins; the room is destroyed from
		/// the disconnect callback.
		/// </summary>
		public static void SetActive()
		{
			MultiplayerManager.Disconnect(() => CustomGameManager.DestroyCurrentRoom());

			CampaignManager.instance.isActive = true;
			if (CampaignManager.instance.currentTutorial != null)
			{
				CampaignManager.instance.currentTutorial.Reset();
			}
		}

		/// <summary>
		/// resetMap lets StartMap keep the current map when it starts a map group. The tutorial
		/// reset and onComplete run only after the last tutorial window has finished hiding, which
		/// may be later than this call returns.
		/// </summary>
		public static void SetInactive(Action onComplete = null, bool resetMap = true)
		{
			if (CampaignManager.instance.inactiveSupressed == false)
			{
				CampaignManager.instance.isActive = false;
				CampaignManager.instance.currentWindowIndex = -1;
				if (resetMap == true) CampaignManager.instance.mapInfo = null;
				CampaignManager.instance.onVictory = null;
			}

			CampaignManager.CleanLastWindow(() =>
			{
				if (CampaignManager.instance.currentTutorial != null)
				{
					CampaignManager.instance.currentTutorial.Reset();
				}
				CampaignManager.instance.currentTutorial = null;
				if (onComplete != null) onComplete();
			});
		}

		public static bool IsActive()
		{
			return CampaignManager.instance.isActive;
		}

		public static void SetTutorialActive()
		{
			CampaignManager.instance.isTutorialActive = true;
		}

		public static void SetTutorialInactive()
		{
			CampaignManager.instance.isTutorialActive = false;
		}

		public static bool IsTutorialActive()
		{
			return CampaignManager.instance.isTutorialActive;
		}

		/// <summary>
		/// The group's start point is always open. Otherwise it is opened by one completed previous
		/// point, or, when needToCompleteAllPrevious is set, by all of them. A non-start point with
		/// no previous points stays closed.
		/// </summary>
		public static bool IsOpened(CampaignMapInfo campaignMapInfo, Menu.CampaignTab.Components.Map.PointComponent pointComponent)
		{
			if (campaignMapInfo.GetView().startPoint.map == pointComponent.map) return true;

			var prevPoints = pointComponent.prev;
			var passed = 0;
			foreach (var each in prevPoints)
			{
				var isCompleted = CampaignManager.IsCompleted(campaignMapInfo, each.map, AIComplexity.Any);
				if (pointComponent.needToCompleteAllPrevious == true)
				{
					if (isCompleted == true)
					{
						passed += 1;
						// Counts completions one at a time and returns as soon as the count
						// reaches the number of previous points; a point left incomplete keeps the
						// count below it.
						if (passed == prevPoints.Length) return true;
					}
				} else {
					if (isCompleted == true) return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Group-level check. Disabled or null groups are closed, and a matching profile flag or
		/// having no product opens the group. Otherwise the group is open only when its product is
		/// partially free and enabled.
		/// </summary>
		public static bool IsOpened(CampaignMapInfo campaignMapInfo)
		{
			var isTrue = true;
			if (campaignMapInfo == null) return false;
			if (campaignMapInfo.enabled == false) return false;
			var localProfile = SocialUtils.GetActive().GetLocalProfile();
			if (localProfile.HasFlag(campaignMapInfo.profileFlag) == true) return true;
			var product = PurchasesManager.GetProductByCampaignGroupId(campaignMapInfo.groupId);
			if (product == null) return true;
			return product.partiallyFree == true && product.enabled == isTrue;
		}

		/// <summary>
		/// Map-level check. After the flag and product checks, a map is open when the product is
		/// not partially free, when its id is at least 66660, or when its id is below the product's
		/// missionId. For example, with missionId 5, map 4 is open and map 5 is not.
		/// </summary>
		public static bool IsOpened(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo)
		{
			if (campaignMapInfo == null) return false;

			if (CampaignManager.IsLockedByOtherMap(campaignMapInfo, mapInfo) == true) return false;

			var localProfile = SocialUtils.GetActive().GetLocalProfile();
			if (localProfile.HasFlag(campaignMapInfo.profileFlag) == true) return true;
			var product = PurchasesManager.GetProductByCampaignGroupId(campaignMapInfo.groupId);
			if (product == null) return true;
			return product.partiallyFree == false || mapInfo.mapId >= 66660 || product.missionId > mapInfo.mapId;
		}

		/// <summary>
		/// needRating is 0 unless a rating threshold blocks the map, in which case it holds the
		/// rating required.
		/// </summary>
		public static bool IsOpenedByMultiplayer(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo, out int needRating)
		{
			needRating = 0;
			if (campaignMapInfo == null) return false;

			var localProfile = SocialUtils.GetActive().GetLocalProfile();
			if (localProfile.HasFlag(campaignMapInfo.profileFlag) == true) return true;

			// Once a map has been completed at any difficulty, it stays open whatever the current
			// rating.
			if (SocialUtils.GetActive().GetLocalProfileForEdit().binData.campaign.IsCompleted(mapInfo, AIComplexity.Any) == true) return true;

			var rating = localProfile.leagueRating;
			var testVariant = localProfile.testVariant.ToString().ToLower();
			var testVariantsCount = (int)GameDataSystem.Get("CampaignRateLock|Count");
			// Group numbers run from 1 to the configured count. For each group, a key that
			// includes the lower-cased test variant is used first, and the key without the variant
			// is checked only when the variant key is absent. The first group whose mission id
			// equals this map decides the result; if none matches, the map is open.
			for (int i = 0; i < testVariantsCount; ++i)
			{
				var groupId = i + 1;
				var keyMissionId = string.Format("CampaignRateLock|Group{0}.{1}|MissionId", groupId, testVariant);
				if (GameDataSystem.HasKey(keyMissionId) == true)
				{
					var missionId = GameDataSystem.Get(keyMissionId);
					if (missionId == mapInfo.mapId)
					{
						var keyRating = string.Format("CampaignRateLock|Group{0}.{1}|Rating", groupId, testVariant);
						var requiredRating = (int)GameDataSystem.Get(keyRating);
						if (rating >= requiredRating) return true;
						needRating = requiredRating;
						return false;
					}
				} else {
					var keyMissionId2 = string.Format("CampaignRateLock|Group{0}|MissionId", groupId);
					if (GameDataSystem.HasKey(keyMissionId2) == true)
					{
						var missionId = GameDataSystem.Get(keyMissionId2);
						if (missionId == mapInfo.mapId)
						{
							var keyRating = string.Format("CampaignRateLock|Group{0}|Rating", groupId);
							var requiredRating = (int)GameDataSystem.Get(keyRating);
							if (rating >= requiredRating) return true;
							needRating = requiredRating;
							return false;
						}
					}
				}
			}
			return true;
		}

		public static bool IsLockedByOtherMap(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo)
		{
			return false;
		}

		/// <summary>
		/// Sends every campaign result that is still waiting for sync in one request, and always
		/// calls callback, also when there is nothing to send.
		/// </summary>
		public static void TryToSendOfflineCache(Action callback = null)
		{
			var itemsForSync = SocialUtils.GetActive().GetLocalProfile().binData.campaign.GetItemsForSync();
			if (itemsForSync.Count > 0)
			{
				NetworkManager.SetCampaignProgress(itemsForSync, result => {
					if (result.WithError() == false)
					{
						// The server's gold and gem totals replace the local ones, and the sent
						// items are no longer marked as waiting, so a later call does not send
						// them again.
						SocialUtils.GetActive().GetLocalProfileForEdit().SetResources(result.data.gold, result.data.gems);
						for (int i = 0; i < itemsForSync.Count; ++i)
						{
							var item = itemsForSync[i];
							item.waitForSync = false;
						}
						SocialUtils.GetActive().GetLocalProfileForEdit().SaveBinData();
					} else {
						for (int i = 0; i < itemsForSync.Count; ++i)
						{
							var item = itemsForSync[i];
							// On failure each unsent item's stars are added locally as gold.
							SocialUtils.GetActive().GetLocalProfileForEdit().AddResources(new SocialPlatforms.CostResources() { gold = item.stars });
						}
					}

					if (callback != null) callback();
				});
			} else {
				if (callback != null) callback();
			}
		}

		/// <summary>
		/// Reports one finished map. On success the local record is saved with false as the last
		/// argument; on failure the map's stars are added as gold and the record is saved with
		/// true. onComplete receives whether the server call succeeded.
		/// </summary>
		public static void SetCompleted(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo, AIComplexity complexity, System.Action<bool> onComplete)
		{
			NetworkManager.SetCampaignProgress(mapInfo.mapId, (int)complexity, result => {
				if (result.WithError() == false) {
					if (SocialUtils.GetActive().GetLocalProfileForEdit().binData.campaign.SetCompleted(campaignMapInfo.groupId, mapInfo, complexity, false) == true)
					{
						SocialUtils.GetActive().GetLocalProfileForEdit().SaveBinData();
					}
					onComplete.Invoke(true);
				} else {
					var stars = SocialUtils.GetActive().GetLocalProfile().binData.campaign.GetStars(mapInfo, complexity);
					SocialUtils.GetActive().GetLocalProfileForEdit().AddResources(new SocialPlatforms.CostResources() { gold = stars });
					Debug.LogWarning(string.Format("OFFLINE ADDED STARS: {0}", stars));
					if (SocialUtils.GetActive().GetLocalProfileForEdit().binData.campaign.SetCompleted(campaignMapInfo.groupId, mapInfo, complexity, true) == true)
					{
						SocialUtils.GetActive().GetLocalProfileForEdit().SaveBinData();
					}
					onComplete.Invoke(false);
				}
			});
		}

		public static bool IsCompleted(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo, AIComplexity complexity = AIComplexity.Any)
		{
			return SocialUtils.GetActive().GetLocalProfile().binData.campaign.IsCompleted(mapInfo, complexity);
		}

		public static AIComplexity GetMaxCompletedComplexity(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo)
		{
			return SocialUtils.GetActive().GetLocalProfile().binData.campaign.GetMaxCompletedComplexity(mapInfo);
		}

		public static HeroInfo GetLastCampaignHeroInfo()
		{
			return HeroesManager.GetInfo(CampaignManager.instance.heroId, CampaignManager.instance.heroLevel);
		}

		/// <summary>
		/// Plays the map group attached to mapInfo with the stored run settings. saveMap is false,
		/// so mapInfo and lastMapInfo keep pointing at the current campaign point.
		/// </summary>
		public static void StartNextMap(MapBaseInfo mapInfo)
		{
			if (mapInfo.campaign.mapGroup != null)
			{
				CampaignManager.StartMap(CampaignManager.instance.campaignMapInfo, mapInfo.campaign.mapGroup, CampaignManager.instance.complexity, CampaignManager.instance.complexityMax, CampaignManager.instance.heroId, CampaignManager.instance.heroLevel, CampaignManager.instance.onVictory, false);
			}
		}

		/// <summary>
		/// Uses GetNextMapInfo, so mapInfo is null when the next map is not opened.
		/// </summary>
		public static void StartNextMap(AIComplexity complexity, int heroId, int heroLevel)
		{
			AIComplexity complexityMax;
			var mapInfo = CampaignManager.GetNextMapInfo(out complexityMax);
			CampaignManager.StartMap(CampaignManager.instance.campaignMapInfo, mapInfo, complexity, complexityMax, heroId, heroLevel, CampaignManager.instance.onVictory);
		}

		public static void StartMap()
		{
			CampaignManager.StartMap(CampaignManager.instance.campaignMapInfo, CampaignManager.instance.mapInfo, CampaignManager.instance.complexity, CampaignManager.instance.complexityMax, CampaignManager.instance.heroId, CampaignManager.instance.heroLevel, CampaignManager.instance.onVictory);
		}

		/// <summary>
		/// The new run is set up in SetInactive's completion callback, after the previous tutorial
		/// window has closed. Passing saveMap as resetMap keeps the old mapInfo when saveMap is
		/// false.
		/// </summary>
		public static void StartMap(CampaignMapInfo campaignMapInfo, MapBaseInfo mapInfo, AIComplexity complexity, AIComplexity maxComplexity, int heroId, int heroLevel, Action onVictory = null, bool saveMap = true)
		{
			CampaignManager.SetInactive(() =>
			{
				CampaignManager.SetActive();

				CampaignManager.instance.campaignMapInfo = campaignMapInfo;
				if (saveMap == true)
				{
					CampaignManager.instance.mapInfo = mapInfo;
					CampaignManager.instance.lastMapInfo = mapInfo;
				}
				CampaignManager.instance.complexity = complexity;
				CampaignManager.instance.complexityMax = maxComplexity;
				CampaignManager.instance.heroId = heroId;
				CampaignManager.instance.heroLevel = heroLevel;
				CampaignManager.instance.onVictory = onVictory;

				// Captured for the victory callback, so completion is reported to the group this
				// run started with even if campaignMapInfo changes later.
				var currentGroupInfo = campaignMapInfo;

				Analytics.SendEvent("Campaign", "Campaign", mapInfo.mapId.ToString(), string.Format("Started {0}", complexity), 1);
				
				var matchParameters = new MultiplayerManager.Matching.Parameters().FillForCampaign();
				matchParameters.SetMode(mapInfo.preferences.modes);
				matchParameters.SetWinMode(mapInfo.preferences.gameMode);
				matchParameters.heroInfos = new[] { new MultiplayerManager.Matching.Parameters.HeroInfo() { heroClientId = heroId } }.ToList();
				matchParameters.heroClientId = heroId;
				matchParameters.heroSkinIndex = 0;
				matchParameters.heroSkinBuildingIndex = 0;
				matchParameters.mapId = mapInfo.mapId;
				matchParameters.withoutGameplayTimeout = mapInfo.preferences.tutorial;
				matchParameters.SetAIComplexity(complexity);
				matchParameters.onDefeat = () => {
					Analytics.SendEvent("Campaign", "Campaign", mapInfo.mapId.ToString(), string.Format("Defeat {0}", complexity), 1);
				};
				// Records completion first, then calls the match's callback and the caller's
				// onVictory, whether or not the server request succeeded.
				matchParameters.onVictory = (callback) => {
					Debug.Log("Campaign onVictory");
					Analytics.SendEvent("Campaign", "Campaign", mapInfo.mapId.ToString(), string.Format("Victory {0}", complexity), 1);
					CampaignManager.SetCompleted(currentGroupInfo, mapInfo, complexity, (result) => {
						if (callback != null) callback();
						if (onVictory != null) onVictory();
					});
				};

				WindowSystem.Show<WaitingScreen>(w => w.OnParametersPass(matchParameters));
			}, saveMap);
		}

		/// <summary>
		/// Calls onComplete either at once or, if the window is still hiding, after its
		/// OnHideEndLate event. The handler unregisters itself, so it runs once for that hide.
		/// </summary>
		private static void CleanLastWindow(System.Action onComplete)
		{
			if (CampaignManager.instance.lastWindow != null)
			{
				if (CampaignManager.instance.currentTutorial != null) CampaignManager.instance.currentTutorial.RemoveWindow(CampaignManager.instance.lastWindow);
				CampaignManager.instance.lastWindow.Hide();
				if (CampaignManager.instance.lastWindow.GetState() != WindowObjectState.Hidden)
				{
					// Declared before it is assigned so the lambda can refer to itself when
					// unregistering.
					UnityAction handleOnHideEndLate = null;
					handleOnHideEndLate = () =>
					{
						CampaignManager.instance.lastWindow.events.onEveryInstance.Unregister(WindowEventType.OnHideEndLate, handleOnHideEndLate);
						CampaignManager.instance.lastWindow = null;
						if (onComplete != null) onComplete();
					};
					CampaignManager.instance.lastWindow.events.onEveryInstance.Register(WindowEventType.OnHideEndLate, handleOnHideEndLate);
				} else {
					CampaignManager.instance.lastWindow = null;
					if (onComplete != null) onComplete();
				}
			} else {
				if (onComplete != null) onComplete();
			}
		}

		/// <summary>
		/// Closes the shown window and sets the index back to -1, so the next Play starts the
		/// tutorial from its first window.
		/// </summary>
		public static void PlayStart()
		{
			if (CampaignManager.IsActive() == true)
			{
				CampaignManager.CleanLastWindow(null);
				CampaignManager.instance.currentWindowIndex = -1;
			}
		}

		public static void PlayNext()
		{
			CampaignManager.Play(CampaignManager.instance.currentTutorial);
		}

		/// <summary>
		/// Windows are registered only when the tutorial differs from the current one. After the
		/// previous window closes, the index moves to the next window. Past the last window nothing
		/// is shown and lastWindow stays null, so further calls only move the index on.
		/// </summary>
		public static void Play(MapTutorialModule tutorial)
		{
			if (tutorial == null || tutorial.IsValid() == false) return;

			if (CampaignManager.IsTutorialActive() == false) return;

			if (CampaignManager.instance.currentTutorial != tutorial)
			{
				tutorial.RegisterWindows(tutorial.GetPlatformWindows());
			}

			CampaignManager.instance.currentTutorial = tutorial;
			CampaignManager.instance.isActive = true;
			if (CampaignManager.instance.currentWindowIndex == -1)
			{
				tutorial.Reset();
			}

			CampaignManager.CleanLastWindow(() =>
			{
				++CampaignManager.instance.currentWindowIndex;
				var windows = tutorial.GetPlatformWindows();
				if (windows != null && CampaignManager.instance.currentWindowIndex < windows.Length)
				{
					var window = WindowSystem.Show(windows[CampaignManager.instance.currentWindowIndex]);
					tutorial.AddWindow(window);
					CampaignManager.instance.lastWindow = window;
				}
			});
		}
	}
}
