/*
 * Persists and restores player progress (campaign map stars, seasons with chests, and completed
 * awards) as a Base64 string in PlayerPrefs produced with BinaryFormatter. Load reconciles that
 * local copy with data built from the server, preferring whichever has more campaign progress
 * unless the local copy belongs to a different server user, and writes back when the chosen copy
 * has no user id yet. BinDataSerialized is the stored shape, BinDataEditable wraps it as a
 * BinData, and the nested Campaign and Awards classes hold progress and raise BinDataChanged on
 * the active local profile when they change. Progress and star totals are computed against the map
 * groups and point views that CampaignManager supplies.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using BRINOLIO.ServerApi;
using UnityEngine;

namespace BRINOLIO.Managers.SocialPlatforms {
	public class BinDataSerializer {

		/// <summary>
		/// Wraps campaign and awards with the user id, serializes them and stores the Base64 text
		/// under the same key Load reads; any exception is only logged, and the callback is not
		/// invoked here.
		/// </summary>
		public static void Save(IBinData binData, long serverUserId, System.Action<IResponse> callback) {
			try {
				var pfBinData = new BinDataSerialized(binData, serverUserId);

				// We save binary so that cheater says: "Ups...I don't know how to get it..."
				var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				var stream = new System.IO.MemoryStream();
				formatter.Serialize(stream, pfBinData);
				// MemoryStream.ToArray still returns the contents after Close, so closing before
				// reading the buffer is harmless.
				stream.Close();

				byte[] buff = stream.ToArray();
				PlayerPrefs.SetString("LocalProfile.BinData", System.Convert.ToBase64String(buff));
				// Writes PlayerPrefs to disk right away instead of waiting for Unity to do it on
				// quit.
				PlayerPrefs.Save();
			}
			catch(System.Exception e) {
				Debug.LogWarning(e);
			}
		}

		/// <summary>
		/// Chooses between the PlayerPrefs copy and the server copy, fills any missing campaign or
		/// awards with empty ones, and returns the result through outBinData as a BinDataEditable.
		/// </summary>
		public static void Load(long serverUserId, ref IBinData outBinData, BinData serverData) {
			BinDataSerialized pfBinData = null;
			var serverBinData = new BinDataSerialized(serverData, serverUserId);

			BinDataSerialized localBinData = null;

			// Load local
			var pfBytes = PlayerPrefs.GetString("LocalProfile.BinData", string.Empty);
			if (string.IsNullOrEmpty(pfBytes) == false) {
				// A corrupt or rejected payload yields null from Load_INTERNAL, which the branches
				// below treat like having no local data.
				pfBinData = Load_INTERNAL(System.Convert.FromBase64String(pfBytes));
			}

			if (pfBinData != null && serverBinData != null) {
				// A local copy tagged with another non-zero user id is ignored so one account's
				// progress is not handed to another; an id of zero means no user was recorded, so
				// that copy still competes on progress.
				if (pfBinData.serverUserId != 0 && pfBinData.serverUserId != serverBinData.serverUserId) {
					localBinData = serverBinData;
				}
				else {
					// Return the most good progress
					var pfProgress = pfBinData.campaign.GetProgress();
					var serverProgress = serverBinData.campaign.GetProgress();
					// Ties go to the server copy: local 0.5 against server 0.5 picks
					// serverBinData, and only something like local 0.6 against 0.5 keeps the local
					// one.
					localBinData = pfProgress > serverProgress ? pfBinData : serverBinData;
				}
			}
			else if (pfBinData != null && serverBinData == null) {
				// Case for new cloud server user
				localBinData = pfBinData;
			}
			else {
				// Case for new device
				// Or old server user id + old device
				localBinData = serverBinData;
			}

			if (localBinData == null) {
				Debug.LogWarning("BinData is null");
				localBinData = new BinDataSerialized();
			}

			if (localBinData.campaign == null) {
				Debug.LogWarning("New campaign created");
				localBinData.campaign = new BinData.Campaign();
			}

			if (localBinData.awards == null) {
				Debug.LogWarning("New awards created");
				localBinData.awards = new BinData.Awards();

			}

			outBinData = localBinData.ToBinData();

			// The chosen copy is saved back only when it has no user id, tagged with the current
			// serverUserId, so later loads can apply the mismatch check above.
			if (localBinData.serverUserId == 0) {
				localBinData.serverUserId = serverUserId;
				Save(outBinData, serverUserId, resp => {});
			}
		}

		/// <summary>
		/// Returns null for null or empty input and for any deserialization failure, logging the
		/// exception rather than throwing.
		/// </summary>
		internal static BinDataSerialized Load_INTERNAL(byte[] data) {
			BinDataSerialized pfBinData = null;

			if (data != null && data.Length > 0) {
				try {
					var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					// The binder limits which type names the formatter accepts while reading this
					// payload.
					formatter.Binder = new BinDataBinder();
					var stream = new System.IO.MemoryStream(data);
					pfBinData = (BinDataSerialized)formatter.Deserialize(stream);
					stream.Close();
				}
				catch(System.Exception e) {
					Debug.LogWarning(e);
				}
			}

			return pfBinData;
		}

		private sealed class BinDataBinder : System.Runtime.Serialization.SerializationBinder {
			public override System.Type BindToType(string assemblyName, string typeName) {
				// Returning null lets the formatter resolve the type itself; only names in this
				// namespace, List<int>, and lists of this namespace's types pass, and anything
				// else ends deserialization with SerializationException, which Load_INTERNAL
				// catches.
				if (typeName != null
					&& (typeName.StartsWith("BRINOLIO.Managers.SocialPlatforms.", System.StringComparison.Ordinal)
					|| typeName.StartsWith("System.Collections.Generic.List`1[[System.Int32,", System.StringComparison.Ordinal)
					|| typeName.StartsWith("System.Collections.Generic.List`1[[BRINOLIO.Managers.SocialPlatforms.", System.StringComparison.Ordinal))) {
					return null;
				}
				throw new System.Runtime.Serialization.SerializationException("Unexpected type: " + typeName);
			}
		}



		/// <summary>
		/// The stored format; BinaryFormatter matches fields by name and type, so renaming or
		/// retyping these fields affects reading previously saved data.
		/// </summary>
		[System.Serializable]
		public class BinDataSerialized {
			public BinData.Campaign campaign;
			public BinData.Awards awards;
			public long serverUserId;
			public Tutorial tutorial;

			public BinDataSerialized() {

			}

			public BinDataSerialized(IBinData data, long serverUserId) {
				// The as casts yield null when the source holds other implementations; Load
				// replaces null parts with empty instances after reading.
				campaign = data.campaign as BinData.Campaign;
				awards = data.awards as BinData.Awards;
				this.serverUserId = serverUserId;
			}

			public BinData ToBinData() {
				return new BinDataEditable(this);
			}

			[System.Serializable]
			public class Tutorial {

			}
		}
	}


	/// <summary>
	/// The hiding properties below expose the concrete Campaign and Awards so callers can reach
	/// SetCompleted and Reset, which the interfaces lack.
	/// </summary>
	public class BinDataEditable : BinData {

		public BinDataEditable(ClientDataTO data) {
			// A null transfer object yields empty progress instead of failing.
			if (data == null) {
				base.campaign = new Campaign();
				base.awards = new Awards();
			}
			else {
				base.campaign = new Campaign(data.campaign);
				base.awards = new Awards(data.awards);
			}
		}

		public BinDataEditable(BinDataSerializer.BinDataSerialized data) {
			// Shares the deserialized instances by reference rather than copying them.
			base.campaign = data.campaign;
			base.awards = data.awards;
		}

		new public Campaign campaign {
			get {
				// The as cast yields null if the base property holds some other ICampaign
				// implementation.
				return base.campaign as Campaign;
			}
		}

		new public Awards awards {
			get {
				return base.awards as Awards;
			}
		}
	}


	[System.Serializable]
	public class BinData : IBinData {

		public BinData.ICampaign campaign {
			get;
			protected set;
		}

		public BinData.IAwards awards {
			get;
			protected set;
		}

		[System.Serializable]
		public class Awards : IAwards {
			/// <summary>
			/// Client ids of earned awards; SetCompleted keeps them unique.
			/// </summary>
			public List<int> completed = new List<int>();

			public Awards() {

			}

			public Awards(ClientDataTO.AwardsTO awards) {
				// ToList copies the server ids into a new list, so later edits do not touch the
				// transfer object's collection.
				this.completed = awards.ids.ToList();
			}

			public void Reset() {
				this.completed.Clear();
			}

			public List<int> GetCompleted() {
				// Returns the live list, so callers' changes alter stored state without raising
				// BinDataChanged.
				return this.completed;
			}

			public void SetCompleted(AwardInfo awardInfo) {
				// Adding an award already present does nothing and raises no event.
				if(this.completed.Contains(awardInfo.clientId) == false) {
					this.completed.Add(awardInfo.clientId);
					SocialUtils.GetActive().GetLocalProfileForEdit().RaiseCallback(CallbackEventType.BinDataChanged);
				}
			}
			
			public bool IsCompleted(AwardInfo awardInfo) {
				return this.completed.Contains(awardInfo.clientId);
			}
		}

		public interface IAwards {
			bool IsCompleted(AwardInfo awardInfo);
			List<int> GetCompleted();
		}

		public interface ICampaign {

			Campaign.Item GetItem(MapBaseInfo mapInfo);
			List<Campaign.Item> GetCompleted();
			List<Campaign.Item> GetItemsForSync();

			float GetProgress();

			int GetStarsCurrentCount();
			int GetStarsMaxCount();

			int GetStarsCurrentCount(CampaignMapInfo campaignGroup);
			int GetStarsMaxCount(CampaignMapInfo campaignGroup);

			float GetProgress(CampaignMapInfo campaignGroup);

			int GetStars(MapBaseInfo mapInfo, AIComplexity complexity);
			bool IsCompleted(MapBaseInfo mapInfo, AIComplexity complexity);
			AIComplexity GetMaxCompletedComplexity(MapBaseInfo mapInfo);

			Campaign.Season GetSeason(int id);
		}

		[System.Serializable]
		public class Campaign : ICampaign {
			/// <summary>
			/// One Item per map id, holding the best star count reached and whether it still awaits
			/// syncing.
			/// </summary>
			public List<Item> completed = new List<Item>();
			/// <summary>
			/// Stays null for instances built with the parameterless constructor; GetSeason checks
			/// for that.
			/// </summary>
			public Season[] seasons;

			public Campaign() {

			}

			public Campaign(ClientDataTO.CampaignTO data) {
				this.seasons = new Season[data.seasons.Length];
				for(var i = 0; i < data.seasons.Length; i++) {
					this.seasons[i] = new Season(data.seasons[i]);
				}

				this.completed = new List<Item>();
				for(var i = 0; i < data.items.Length; i++) {
					var item = data.items[i];
					// A server item may list several map ids sharing one star count; each becomes
					// its own Item, marked as already synced.
					foreach(var mapId in item.mapIds) {
						this.completed.Add(
							new Item {mapId = mapId, stars = item.stars, waitForSync = false}
							);
					}
				}
			}

			public Campaign.Season GetSeason(int id) {
				if(this.seasons == null) {
					return null;
				}
				// First season with the id, or null when none matches.
				return this.seasons.FirstOrDefault(x => x.id == id);
			}

			public List<Item> GetCompleted() {
				return this.completed;
			}

			public Item GetItem(MapBaseInfo mapInfo) {
				// Linear search returning the first Item with the map's id, or null.
				for(var i = 0; i < this.completed.Count; i++) {
					var item = this.completed[i];
					if(item.mapId == mapInfo.mapId) {
						return item;
					}
				}
				return null;
			}

			public List<Item> GetItemsForSync() {
				// Items recorded in offline mode that have not yet been sent.
				return this.completed.Where(x => x.waitForSync == true).ToList();
			}

			public float GetProgress() {
				CampaignMapInfo[] maps = CampaignManager.GetCampaignMapInfoGroups();
				var progress = 0f;
				for(var i = 0; i < maps.Length; i++) {
					// Averages per-group ratios instead of pooling stars: groups at 0.5 and 1.0
					// give 0.75 regardless of how many stars each holds.
					progress += this.GetProgress(maps[i]);
				}

				return progress / maps.Length;
			}

			public int GetStarsCurrentCount() {
				CampaignMapInfo[] maps = CampaignManager.GetCampaignMapInfoGroups();
				var totalStars = 0;
				for(var i = 0; i < maps.Length; i++) {
					totalStars += this.GetStarsCurrentCount(maps[i]);
				}

				return totalStars;
			}

			public int GetStarsMaxCount() {
				CampaignMapInfo[] maps = CampaignManager.GetCampaignMapInfoGroups();
				var totalStars = 0;
				for(var i = 0; i < maps.Length; i++) {
					totalStars += this.GetStarsMaxCount(maps[i]);
				}

				return totalStars;
			}

			/// <summary>
			/// Sums each point's maximum complexity as an integer, so a point whose maxComplexity
			/// casts to 3 adds 3 stars; a group without a view adds 0.
			/// </summary>
			public int GetStarsMaxCount(CampaignMapInfo campaignGroup) {
				MapComponent mapComponent = campaignGroup.GetView();
				if(mapComponent == null) {
					return 0;
				}

				var totalStars = 0;
				for(var i = 0; i < mapComponent.points.Length; i++) {
					AIComplexity complexity = mapComponent.points[i].maxComplexity;
					totalStars += (int)complexity;
				}

				return totalStars;
			}

			public int GetStarsCurrentCount(CampaignMapInfo campaignGroup) {
				MapComponent mapComponent = campaignGroup.GetView();
				if(mapComponent == null) {
					return 0;
				}

				var currStars = 0;
				for(var i = 0; i < mapComponent.points.Length; i++) {
					PointComponent point = mapComponent.points[i];
					var maxComplexity = (int)point.maxComplexity;
					// Counts one star per complexity level from 0 to the point's maximum that
					// IsCompleted reports, skipping AIComplexity.Any; with a maximum of 3 and 2
					// stored stars, levels up to 2 count and level 3 does not.
					for(var j = 0; j <= maxComplexity; j++) {
						var complexity = (AIComplexity)j;
						if(complexity == AIComplexity.Any) {
							continue;
						}

						var isCompleted = this.IsCompleted(point.map, complexity);
						if(isCompleted) {
							currStars++;
						}
					}
				}

				return currStars;
			}

			public float GetProgress(CampaignMapInfo campaignGroup) {
				int totalStars = this.GetStarsMaxCount(campaignGroup);
				// Groups with no view or no points report 0 instead of dividing by zero.
				if(totalStars == 0) {
					return 0;
				}

				int currStars = this.GetStarsCurrentCount(campaignGroup);
				return (float)currStars / (float)totalStars;
			}

			/// <summary>
			/// Records a finished map at a complexity; maps belonging to a map group return false
			/// and store nothing.
			/// </summary>
			public bool SetCompleted(int groupId, MapBaseInfo mapInfo, AIComplexity complexity, bool offlineMode) {
				if(mapInfo.campaign.mapGroup != null) {
					return false;
				}

				bool isFirstComplete = this.IsCompleted(mapInfo, AIComplexity.Any);

				int newStarsCount = (int)complexity;

				Item item = this.GetItem(mapInfo);
				// A first completion creates the Item at this complexity's star value.
				if(item == null) {
					item = new Item();
					item.mapId = mapInfo.mapId;
					item.stars = newStarsCount;
					this.completed.Add(item);
				}

				// The sync flag follows the latest call, so an online completion clears a pending
				// offline one.
				item.waitForSync = offlineMode;

				// Store only positive progress
				if(newStarsCount > item.stars) {
					item.stars = newStarsCount;
				}

				// Tasks and listeners are notified even when the star count did not rise.
				TasksManager.OnCampaignMapCompleted(groupId, mapInfo, complexity);

				SocialUtils.GetActive().GetLocalProfileForEdit().RaiseCallback(CallbackEventType.BinDataChanged);

				return true;
			}

			/***
			Return stars count for passed complexity
			*/

			public int GetStars(MapBaseInfo mapInfo, AIComplexity complexity) {
				// Grouped maps defer to their group's entry. The result is the extra stars this
				// complexity would add: stored 1 and complexity 3 give 2, stored 3 or more gives
				// 0, and no entry gives the full 3.
				if(mapInfo.campaign.mapGroup != null) {
					return this.GetStars(mapInfo.campaign.mapGroup, complexity);
				}
				var complexityValue = (int)complexity;

				var stars = 0;
				Item item = this.GetItem(mapInfo);
				if(item != null) {
					stars = (complexityValue <= item.stars) ? 0 : (complexityValue - item.stars);
				}
				else {
					stars = complexityValue;
				}

				return stars;
			}
			
			/***
			Check completed for passed complexity
			*/

			public bool IsCompleted(MapBaseInfo mapInfo, AIComplexity complexity) {
				if(mapInfo == null) {
					Debug.LogWarning("mapInfo == null");
					return false;
				}

				if(mapInfo.campaign == null) {
					Debug.LogWarning(mapInfo.name + ".campaign == null");
					return false;
				}

				if(mapInfo.campaign.mapGroup != null) {
					return this.IsCompleted(mapInfo.campaign.mapGroup, complexity);
				}

				var complexityValue = (int)complexity;

				Item item = this.GetItem(mapInfo);
				// Completed means the stored stars reach the complexity value: 2 stored stars
				// complete complexities whose values are 2 or less.
				return item != null && ((item.stars - complexityValue) < 0) == false;
			}
			
			public AIComplexity GetMaxCompletedComplexity(MapBaseInfo mapInfo) {
				if(mapInfo.campaign.mapGroup != null) {
					return this.GetMaxCompletedComplexity(mapInfo.campaign.mapGroup);
				}

				var item = this.GetItem(mapInfo);
				if(item != null) {
					// The stored star count maps straight back to a complexity; without an entry
					// AIComplexity.Any is returned.
					return (AIComplexity)item.stars;
				}

				return AIComplexity.Any;
			}
			
			private string GetKey(int groupId, int mapId, AIComplexity complexity) {
				return string.Format("{0}.{1}.{2}", groupId, mapId, (byte)complexity);
			}

			/// <summary>
			/// Clears map progress but leaves seasons untouched, then notifies listeners.
			/// </summary>
			public void Reset() {
				this.completed.Clear();
				SocialUtils.GetActive().GetLocalProfileForEdit().RaiseCallback(CallbackEventType.BinDataChanged);
			}

			[System.Serializable]
			public class Season {
				public int id;
				public int stars;
				public Chest[] chests;

				/// <summary>
				/// Copies id, star count and one Chest per transfer chest.
				/// </summary>
				public Season(ClientDataTO.CampaignTO.SeasonTO data) {
					this.id = data.id;
					this.stars = data.stars;

					this.chests = new Chest[data.chests.Length];
					for(var i = 0; i < this.chests.Length; i++) {
						this.chests[i] = new Chest(data.chests[i]);
					}
				}

				[System.Serializable]
				public class Chest {
					public int id;
					public int clientId;

					public ChestInfo info {
						get {
							// Looked up from ChestsManager by clientId on each access rather than
							// stored.
							return ChestsManager.GetItem(this.clientId);
						}
					}

					public Chest(ClientDataTO.CampaignTO.ChestTO data) {
						this.id = data.id;
						this.clientId = data.clientId;
					}
				}

				public bool HasChest(int id) {
					return this.chests.Any(x => x.id == id);
				}

				/// <summary>
				/// Picks the chest whose season data has the lowest starsMin; on ties the earlier
				/// chest stays, and with no chests null is returned.
				/// </summary>
				public Chest GetMinChest() {
					var starsCount = int.MaxValue;
					CampaignManager.SeasonData.Season season = CampaignManager.GetSeason(this.id);
					Chest resultChest = null;
					for(var i = 0; i < this.chests.Length; i++) {
						Chest chest = this.chests[i];
						CampaignManager.SeasonData.Season.Chest chestData = season.GetChest(chest.id);
						Debug.Log(chestData.starsMin + " < " + starsCount);
						if(chestData.starsMin < starsCount) {
							starsCount = chestData.starsMin;
							resultChest = chest;
						}
					}
					return resultChest;
				}

				public Chest[] GetChests() {
					return this.chests;
				}

				public void RemoveChest(int id) {
					// Rebuilds the array without any chest carrying the id, then notifies
					// listeners even when nothing was removed.
					List<Chest> l = this.chests.ToList();
					l.RemoveAll(x => x.id == id);
					this.chests = l.ToArray();
					SocialUtils.GetActive().GetLocalProfileForEdit().RaiseCallback(CallbackEventType.BinDataChanged);
				}
			}

			[System.Serializable]
			public class Item {
				public int mapId;
				public int stars;
				public bool waitForSync;
			}
		}
	}
}
