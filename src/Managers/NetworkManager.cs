/*
 * Gives the rest of the game one static entry point for server requests. Initialize builds the
 * shared Connector component and a TimeSyncClient on the singleton instance. Each static method
 * then packs its arguments into a transfer object and forwards it through instance.connector, so
 * none of them can run before Initialize has finished. Most of them wrap the callback in a lambda
 * that uses a null-conditional call, so the caller may pass null. Authentication is the one path
 * with local side effects: it hashes email passwords on the client, keeps a secure link in
 * PlayerPrefs between sessions, and updates the local profile and host context when a login
 * succeeds.
 */
using System;
using System.Collections;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Network;
using BRINOLIO.Managers.Replays;
using BRINOLIO.Managers.SocialPlatforms;
using static BRINOLIO.Managers.SocialPlatforms.BinData.Campaign;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Social.Login;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI.Windows.Plugins.GameData;

namespace BRINOLIO.Managers {
	public class NetworkManager : BaseManager<NetworkManager> {		
		/// <summary>
		/// Created and initialised in Initialize; every static request helper goes through this
		/// instance field.
		/// </summary>
		public Connector connector;
		/// <summary>
		/// Ticked every frame from Update once Initialize has created it.
		/// </summary>
		public TimeSyncClient timeSyncClient;
		/// <summary>
		/// Holds the first SettingsBoard that DatabaseManager returns when Initialize runs.
		/// </summary>
		public SettingsBoard board;

		/// <summary>
		/// The order matters: the connector gets its logout and error handlers before
		/// UsersManager.LoadContext runs, and base.Initialize, which receives the callback, comes
		/// last, after the connector and time sync client exist.
		/// </summary>
		public override IEnumerator Initialize(Action callback) {
			board = DatabaseManager.GetFilteredFirst<SettingsBoard>();

			timeSyncClient = new TimeSyncClient();

			// The Connector is added as a component on this manager's GameObject, so it shares
			// that object's lifetime.
			connector = gameObject.AddComponent<Connector>();
			connector.Init(OnLogout, GameManager.RaiseError);

			UsersManager.LoadContext();

			return base.Initialize(callback);
		}

		public void Update() {
			// Update can run before Initialize has assigned the client, so the null check avoids a
			// NullReferenceException on early frames.
			if (timeSyncClient != null)
				timeSyncClient.Update();
		}

		public void OnLogout() {
		}

		/// <summary>
		/// Returns the store name that Auth_INTERNAL sends as market. The OSX player counts as
		/// AppleStore here, but GetCurrentPlatform returns "unknown" for it. Any platform not
		/// listed returns "unknown".
		/// </summary>
		public static string GetCurrentMarket() {
			string result = string.Empty;
			switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.tvOS:
				case RuntimePlatform.OSXPlayer:
					result = "AppleStore";
					break;
				case RuntimePlatform.Android:
					result = "GooglePlay";
					break;
				default:
					result = "unknown";
					break;
			}
			return result;
		}

		/// <summary>
		/// Returns the platform tag sent in AuthTO and used as the receipt method in Purchase. Only
		/// iPhone, tvOS and Android get specific tags.
		/// </summary>
		public static string GetCurrentPlatform() {
			string result = string.Empty;
			switch (Application.platform) {
				case RuntimePlatform.IPhonePlayer:
					result = "ios";
					break;
				case RuntimePlatform.tvOS:
					result = "tvos";
					break;
				case RuntimePlatform.Android:
					result = "android";
					break;
				default:
					result = "unknown";
					break;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when both the REST connector and the ChatManager singleton report a
		/// connection, so losing either counts as offline.
		/// </summary>
		public static bool IsConnected() {
			return instance.connector.IsConnected() && BaseManager<ChatManager>.instance.IsConnected();
		}

		public static void CraftCharge(Action<ResponseData<ChargeResponseTO>> callback) {
			instance.connector.CraftCharge((response) => {
				callback?.Invoke(response);
			});
		}

		public static void RouletteSpin(Action<ResponseData<RouletteSpinResponseTO>> callback) {
			instance.connector.RouletteSpin((response) => {
				callback?.Invoke(response);
			});
		}

		public static void RateUsShown(Action<IResponse> callback = null) {
			instance.connector.RateUsShown((r) => {
				callback?.Invoke(r);
			});
		}

		public static void StartChest(int slotId, Action<IResponse> callback) {
			var to = new IdTO(slotId);
			instance.connector.StartChest(to, (r) => {
				callback?.Invoke(r);
			});
		}

		/// <summary>
		/// OpenChest and the other helpers that pass the callback straight through, without a
		/// wrapping lambda, leave any null handling to the connector.
		/// </summary>
		public static void OpenChest(int slotId, bool byGems, Action<ResponseData<ChestDropResponseTO>> callback) {
			var to = new OpenChestTO {
				id = slotId,
				byGems = byGems
			};
			instance.connector.OpenChest(to, callback);
		}

		public static void OpenCampaignChest(int seasonId, int id, Action<ResponseData<ChestDropResponseTO>> callback) {
			var to = new CampaignChestTO {
				seasonId = seasonId,
				id = id
			};
			instance.connector.OpenCampaignChest(to, callback);
		}

		public static void Craft(int heroId, Action<ResponseData<ModelTO>> callback) {
			var to = new IdTO(heroId);
			instance.connector.Craft(to, callback);
		}

		/// <summary>
		/// Sends the client build version and the current game data version id, letting the server
		/// compare them with what it expects.
		/// </summary>
		public static void CheckServer(Action<ResponseData<CheckServerResponseTO>> callback) {
			var to = new CheckServerTO {
				client = ProductInfo.VERSION.ToString(),
				versionId = GameDataSystem.GetCurrentVersionId()
			};
			instance.connector.CheckServer(to, callback);
		}

		public static void ProfileAddSocial(int networkId, string account, Action<ResponseData<ProfileSocialsResponseTO>> callback) {
			var to = new ProfileSocialsAddItemTO {
				networkId = networkId,
				account = account
			};
			instance.connector.ProfileAddSocial(to, callback);
		}

		public static void ProfileRemoveSocial(int networkId, Action<ResponseData<ProfileSocialsResponseTO>> callback) {
			var to = new ProfileSocialsRemoveItemTO {
				networkId = networkId,
			};
			instance.connector.ProfileRemoveSocial(to, callback);
		}
		
		public static void SearchUsers(string search, Action<ResponseData<SearchUsersResponseTO>> callback) {
			var to = new SearchUsersTO {
				search = search
			};
			instance.connector.SearchUsers(to, callback);
		}

		public static void GetNews(Action<ResponseData<NewsResponseTO>> callback) {
			instance.connector.GetNews(callback);
		}

		/// <summary>
		/// The preview comes back as a Texture2D, not as a ResponseData wrapper.
		/// </summary>
		public static void GetGamePreview(long matchId, Action<Texture2D> callback) {
			instance.connector.GetGamePreview(matchId, callback);
		}

		public static void SetGamePreview(long matchId, byte[] bytes) {
			// Requests with a non-positive match id or null image bytes are dropped without any
			// error or callback.
			if (matchId > 0 && bytes != null)
				instance.connector.SetGamePreview(matchId, bytes);
		}

		public static void PutThingIntoSlot(int slotId, long thingId, Action<ResponseData<ModelTO>> callback) {
			instance.connector.PutThingIntoSlot(slotId, thingId, callback);
		}

		public static void OnVideoAdFinished(Action<ResponseData<ModelTO>> callback) {
			instance.connector.OnVideoAdFinished(callback);
		}

		/// <summary>
		/// This overload tags the ad reward with a slot id. The parameterless overload above sends
		/// no id.
		/// </summary>
		public static void OnVideoAdFinished(int slotId, Action<ResponseData<ModelTO>> callback) {
			var to = new IdTO(slotId);
			instance.connector.OnVideoAdFinished(to, callback);
		}
		
		/// <summary>
		/// In emulator mode no request is sent. A response with isLike = true is built locally and
		/// the callback runs synchronously before the method returns.
		/// </summary>
		public static void ChooseGameServer(MultiplayerManager.Matching.Parameters parameters, Action<ResponseData<ChooseGameServerResponseTO>> callback) {
			if (parameters.emulator)
			{
				var to = new ChooseGameServerResponseTO
				{
					isLike = true
				};
				callback?.Invoke(new ResponseData<ChooseGameServerResponseTO>(to));
				return;
			}

			// Copies every matching field from the parameters onto the request; the emulator flag
			// itself is not sent.
			var to2 = new ChooseGameServerTO {
				mapId = parameters.mapId,
				mode = parameters.mode,
				winMode = parameters.winMode,
				conditions = parameters.conditions,
				group = parameters.group,
				playersCount = parameters.playersCount,
				heroClientId = parameters.heroClientId,
			};
			instance.connector.ChooseGameServer(to2, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void CanSpectateMatch(long roomId, Action<ResponseData<GameCheckResponseTO>> callback) {
			var to = new CustomGameCheckTO {
				roomId = roomId
			};
			instance.connector.CanSpectateMatch(to, (response) => {
				callback?.Invoke(response);
			});
		}
		
		/// <summary>
		/// Same request type as CanSpectateMatch, but this one also carries the invited user id.
		/// </summary>
		public static void CanJoinCustom(long roomId, string customInvitedUserId, Action<ResponseData<GameCheckResponseTO>> callback) {
			var to = new CustomGameCheckTO {
				roomId = roomId,
				customInvitedUserId = customInvitedUserId,
			};
			instance.connector.CanJoinCustom(to, (response) => {
				callback?.Invoke(response);
			});
		}

		/// <summary>
		/// Builds the receipt from the Unity IAP Product: the raw receipt, the store-independent
		/// and store-specific product ids, and the transaction id, with method set from
		/// GetCurrentPlatform.
		/// </summary>
		public static void Purchase(Product unityPurchaseProduct, Action<ResponseData<PurchaseResultTO>> callback) {
			var to = new ReceiptTO {
				method = NetworkManager.GetCurrentPlatform(),
				receiptData = unityPurchaseProduct.receipt,
				unityId = unityPurchaseProduct.definition.id,
				storeId = unityPurchaseProduct.definition.storeSpecificId,
				transactionId = unityPurchaseProduct.transactionID,
			};
			instance.connector.Purchase(to, (response) => {
				callback?.Invoke(response);
			});
		}
		
		public static void GetMyPurchases(Action<ResponseData<UserShopTO>> callback) {
			instance.connector.GetMyPurchases((response) => {
				callback?.Invoke(response);
			});
		}

		public static void GetProductList(Action<ResponseData<ShopTO>> callback) {
			instance.connector.GetShopView((response) => {
				callback?.Invoke(response);
			});
		}

		public static void GetShopFair(Action<ResponseData<FairDataTO>> callback) {
			instance.connector.GetShopFair((response) => {
				callback?.Invoke(response);
			});
		}
		
		/// <summary>
		/// Reuses BuyFairTO with id fixed at -1 and the gold amount in count, sent to a separate
		/// connector call from BuyShopFair.
		/// </summary>
		public static void BuyShopGold(int gold, Action<ResponseData<ModelTO>> callback) {
			var to = new BuyFairTO {
				id = -1,
				count = gold,
			};
			instance.connector.BuyShopGold(to, callback);
		}
		
		/// <summary>
		/// Convenience overload that forwards with count 0.
		/// </summary>
		public static void BuyShopFair(long fairId, Action<ResponseData<ChestDropResponseTO>> callback) {
			BuyShopFair(fairId, 0, callback);
		}

		public static void BuyShopFair(long fairId, int count, Action<ResponseData<ChestDropResponseTO>> callback) {
			var to = new BuyFairTO {
				id = fairId,
				count = count,
			};
			instance.connector.BuyShopFair(to, (response) => {
				callback?.Invoke(response);
			});
		}

		/// <summary>
		/// Converts each campaign item to a CampaignGameTO, casting mapId to int as the game
		/// number. An empty list sends an empty items collection, while a null list throws at
		/// items.Count.
		/// </summary>
		public static void SetCampaignProgress(System.Collections.Generic.List<Item> items, Action<ResponseData<CampaignResponseTO>> callback) {
			var games = new System.Collections.Generic.List<CampaignGameTO>();
			
			for (int i = 0; i < items.Count; i++) {
				games.Add(new CampaignGameTO() {
					game = (int)items[i].mapId,
					stars = items[i].stars,
				});
			}
			
			var to = new CampaignGamesTO()
			{
				items = games
			};
			
			instance.connector.SetCampaignProgress(to, (response) => {
				callback?.Invoke(response);
			});
		}
		
		/// <summary>
		/// Reports the shop opening as a server value under the key "OpenShop" with a null value.
		/// </summary>
		public static void OpenShop(Action<ResponseData<ModelTO>> callback = null) {
			instance.connector.SetServerValue("OpenShop", null, (response) => {
				callback?.Invoke(response);
			});
		}

		/// <summary>
		/// Single-mission overload that sends one CampaignGameTO on its own, not wrapped in a
		/// CampaignGamesTO list.
		/// </summary>
		public static void SetCampaignProgress(int mission, int stars, Action<ResponseData<CampaignResponseTO>> callback) {
			var to = new CampaignGameTO {
				game = mission,
				stars = stars,
			};
			instance.connector.SetCampaignProgress(to, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void SaveAvatar(int avatarIndex, Action<ResponseData<SaveAvatarResponseTO>> callback) {
			var to = new SaveAvatarTO {
				avatarIndex = avatarIndex,
			};
			instance.connector.SaveAvatar(to, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void SaveAvatarBorder(int avatarBorderIndex, Action<ResponseData<SaveAvatarBorderResponseTO>> callback) {
			var to = new SaveAvatarBorderTO {
				avatarBorderIndex = avatarBorderIndex,
			};
			instance.connector.SaveAvatarBorder(to, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void SendTaskEvent(int taskId, int weight, Action<ResponseData<TaskEventResponseTO>> callback) {
			var to = new TaskEventTO {
				id = taskId,
				weight = weight,
			};
			instance.connector.SendTaskEvent(to, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void TryToCompleteAward(int awardId, Action<ResponseData<AwardResponseTO>> callback) {
			var to = new AwardTO {
				awardId = awardId,
			};
			instance.connector.TryToCompleteAward(to, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void BuyHero(int heroId, Action<ResponseData<BuyHeroResponseTO>> callback) {
			var to = new BuyHeroTO {
				heroId = heroId
			};
			instance.connector.BuyHero(to, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void LoadUserInfo(long userId, Action<ResponseData<UserProfileResponseTO>> callback) {
			instance.connector.GetProfileById(userId, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void GetProfile(Action<ResponseData<ProfileResponseTO>> callback) {
			instance.connector.GetMyProfile((response) => {
				callback?.Invoke(response);
			});
		}

		public static void SaveBinDataLegacy(LegacyBinDataTO binData, Action<ResponseData<ModelTO>> callback) {
			instance.connector.BinDataUpdateLegacy(binData, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void SaveBinData(ClientDataTO binData, Action<ResponseData<ModelTO>> callback) {
			instance.connector.BinDataUpdate(binData, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void SaveHero(int heroId, int heroSkinIndex, int heroSkinBuildingIndex, Action<ResponseData<BuyHeroResponseTO>> callback) {
			var to = new SetSkinTO {
				heroId = heroId,
				skinIndex = heroSkinIndex,
				skinBuildingIndex = heroSkinBuildingIndex,
			};
			instance.connector.SaveHero(to, (r) => {
				callback?.Invoke(r);
			});
		}

		public static void SaveName(string name, bool silent, Action<ResponseData<ProfileNameResponseTO>> callback) {
			var to = new ProfileNameTO {
				name = name,
				silent = silent,
			};
			instance.connector.SaveName(to, (stateResponse) => {
				callback?.Invoke(stateResponse);
			});
		}

		public static void GetCraftInfo(Action<ResponseData<CraftDataTO>> callback) {
			instance.connector.GetCraftInfo((stateResponse) => {
				callback?.Invoke(stateResponse);
			});
		}

		public static void GetChestData(Action<ResponseData<ChestDataTO>> callback) {
			instance.connector.GetChestData((stateResponse) => {
				callback?.Invoke(stateResponse);
			});
		}

		public static void GetCampaignSeasonData(Action<ResponseData<CampaignSeasonDataTO>> callback) {
			instance.connector.GetSeasonData((stateResponse) => {
				callback?.Invoke(stateResponse);
			});
		}		
		
		public static void GetHeroesList(Action<ResponseData<HeroResponseTO>> callback) {
			instance.connector.GetHeroes((response) => {
				callback?.Invoke(response);
			});
		}
		
		public static void GetLeaderBoard(long userId, Action<ResponseData<BoardTO>> callback) {
			instance.connector.GetLeaderBoard(userId, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void GetArenaInfo(Action<ResponseData<ArenaTO>> callback) {
			instance.connector.GetArenaInfo((response) => {
				callback?.Invoke(response);
			});
		}

		public static void GetBattlesHistory(long userId, Action<ResponseData<HistoryListTO>> callback) {
			instance.connector.GetBattlesHistory(userId, (response) => {
				callback?.Invoke(response);
			});
		}

		/// <summary>
		/// Before handing the response on, it stamps the returned history item with
		/// StorageType.Server so replay code knows where the item came from. If the callback is
		/// null, the response is not touched.
		/// </summary>
		public static void GetBattleHistory(long matchId, Action<ResponseData<HistoryListTO.HistoryItem>> callback) {
			instance.connector.GetBattleHistory(matchId, (response) => {
				if (callback != null) {
					response.data.storageType = ReplayStorageBase.StorageType.Server;
					callback(response);
				}
			});
		}
		
		public static void GetReplayRPCs(long matchId, Action<ResponseData<GameHistoryTO>> callback) {
			instance.connector.GetReplayRPCs(matchId, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void LinkGameCenter(string gameCenterId, string duid, Action<ResponseData<ProfileLinkResponseTO>> callback = null) {
			instance.connector.LinkGameCenter(gameCenterId, duid, (response) => {
				callback?.Invoke(response);
			});
		}

		public static void AcceptProfileMerge(string gameCenterId, string duid, long userId, Action<ResponseData<ProfileMergeResponseTO>> callback = null) {
			instance.connector.AcceptProfileMerge(gameCenterId, duid, userId, (response) => {
				callback?.Invoke(response);
			});
		}

		/// <summary>
		/// AuthApple and AuthGuest send their id in the guid slot. AuthSecureLink, AuthVK and
		/// AuthFB send their token in the accessToken slot instead.
		/// </summary>
		public static void AuthApple(string guid, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.APPLE, callback, guid);
		}

		public static void AuthGuest(string guid, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.GUEST, callback, guid);
		}

		public static void AuthSecureLink(string secureLink, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.SECURE_LINK, callback, null, secureLink);
		}

		public static void AuthVK(string vkToken, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.VK, callback, null, vkToken);
		}

		public static void AuthFB(string fbToken, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.FB, callback, null, fbToken);
		}

		/// <summary>
		/// The Steam user id goes out as a decimal string in guid, and the ticket bytes go out
		/// Base64-encoded in accessToken. A null ticket makes Convert.ToBase64String throw before
		/// any request is sent. AuthPSN below does the same.
		/// </summary>
		public static void AuthSteam(ulong userId, byte[] ticketEncrypted, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.STEAM, callback, userId.ToString(), Convert.ToBase64String(ticketEncrypted));
		}
		
		public static void AuthPSN(ulong userId, byte[] ticketEncrypted, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.PSN, callback, userId.ToString(), Convert.ToBase64String(ticketEncrypted));
		}

		/// <summary>
		/// The email is trimmed before it is both sent and used as the salt, so stray spaces do not
		/// change the hash.
		/// </summary>
		public static void Auth(string email, string password, Action<ResponseData<AuthResponseTO>> callback = null) {
			email = email.Trim();
			Auth_INTERNAL(AuthTO.AuthType.EMAIL, callback, null, null, email, ConvertToClientPassHash(password, email));
		}

		/// <summary>
		/// Literal prefix that starts every client password hash built by ConvertToClientPassHash.
		/// </summary>
		private static string M1_SALT_PREFIX = "$m1$";

		/// <summary>
		/// The salt is the email lowercased and cut to at most 16 characters (0x10). For example, a
		/// 20-character email "abcdefghijklmnopqrst" gives salt "abcdefghijklmnop". The result is
		/// "$m1$" + salt + "$" + Crypt(password, salt). Because the email is lowercased, case
		/// differences in it give the same hash.
		/// </summary>
		public static string ConvertToClientPassHash(string password, string email) {
			var maxLen = 0x10;
			var normalizedEmail = email.ToLower();
			if (normalizedEmail.Length > maxLen) {
				normalizedEmail = normalizedEmail.Substring(0, maxLen);
			}
			var rawSalt = normalizedEmail;
			var salt = $"{M1_SALT_PREFIX}{normalizedEmail}${Crypt(password, rawSalt)}";
			return salt;
		}

		/// <summary>
		/// Appends the salt to the text, encodes the combined string as UTF-8, hashes it with
		/// SHA-512 and returns the 64-byte digest as Base64.
		/// </summary>
		public static string Crypt(string text, string salt) {
			using (var sha256 = new System.Security.Cryptography.SHA512Managed()) {
				byte[] textWitSaltBytes = System.Text.Encoding.UTF8.GetBytes(text + salt);
				byte[] hashedBytes = sha256.ComputeHash(textWitSaltBytes);
				sha256.Clear();
				return System.Convert.ToBase64String(hashedBytes);
			}
		}

		/// <summary>
		/// This overload logs in by access id alone, with no email or password.
		/// </summary>
		public static void Auth(string accessId, Action<ResponseData<AuthResponseTO>> callback = null) {
			Auth_INTERNAL(AuthTO.AuthType.ACCESS_ID, callback, null, null, null, null, accessId);
		}

		/// <summary>
		/// Shared by every login method: each caller fills only the optional slots its login type
		/// uses and leaves the rest null. The request always adds the stored secure link, dev key,
		/// device id, platform and market as well.
		/// </summary>
		private static void Auth_INTERNAL(AuthTO.AuthType authType, Action<ResponseData<AuthResponseTO>> callback = null, string guid = null, string accessToken = null, string email = null, string password = null, string accessId = null) {
			Debug.Log("Auth by: " + authType);
			// Only logs whether guid and accessToken are present, masking their values as "***".
			Debug.Log("GToken: " + (string.IsNullOrEmpty(guid) ? "none" : "***"));
			Debug.Log("accessToken: " + (string.IsNullOrEmpty(accessToken) ? "none" : "***"));

			// deviceInfo joins model, device type, system memory, graphics memory and OS string
			// with semicolons in that fixed order.
			var to = new AuthTO {
				client = ProductInfo.VERSION.ToString(),
				versionId = GameDataSystem.GetCurrentVersionId(),
				authType = (byte)authType,
				secureLink = GetSecureLink(),
				email = email,
				password = password,
				devKey = UsersManager.localProperties.devKey,
				guid = guid,
				platform = GetCurrentPlatform(),
				market = GetCurrentMarket(),
				deviceInfo = string.Format("{0};{1};{2};{3};{4}", SystemInfo.deviceModel, SystemInfo.deviceType, SystemInfo.systemMemorySize, SystemInfo.graphicsMemorySize, SystemInfo.operatingSystem),
				duid = getDuid(),
				accessId = accessId,
				accessToken = accessToken,
			};

			instance.connector.Auth(to, (response) => {
				// On success the active social profile gets the server user id and the isNew flag,
				// and the user context takes its hosts from the response.
				if (!response.WithError())
				{
					var localProfile = SocialUtils.GetActive().GetLocalProfileForEdit();
					localProfile.SetServerUserId(response.data.userId);
					localProfile.SetIsNew(response.data.isNew);

					UsersManager.context.UpdateHosts(response.data);
				}
				else
				{
					Debug.Log(response.error.code + " :: " + response.error.key + " :: " + response.error.text);
					// NOT_AVAILABLE is the only error passed to GameManager.RaiseError here; every
					// other error is just logged and passed to the callback.
					if (response.error.code == ErrorCode.NOT_AVAILABLE) {
						GameManager.RaiseError(response);
					}
				}

				// A returned secure link replaces the stored one; a null link leaves the stored
				// value alone.
				if (!response.WithError()) {
					if (response.data.secureLink != null)
						NetworkManager.SetSecureLink(response.data.secureLink);
				}
				else {
					// On any other error the stored secure link is deleted. After a transport
					// error or a required client upgrade it is kept, so a later attempt can still
					// use it.
					if (response.error.code != ErrorCode.TRANSPORT_ERROR && response.error.code != ErrorCode.NEED_CLIENT_UPGRADE)
						NetworkManager.RemoveSecureLink();
				}

				// The callback runs last, after the profile, hosts and secure link have been
				// updated, on both success and failure.
				callback?.Invoke(response);
			});
		}

		private static string getDuid() {
			return UsersManager.GetUID();
		}

		/// <summary>
		/// Reads the value under a key made by LoginScreen.LocalKey. A missing key yields null, so
		/// AuthTO.secureLink is null until a login returns one.
		/// </summary>
		private static string GetSecureLink() {
			return PlayerPrefs.GetString(LoginScreen.LocalKey("BRINOLIO.Auth.SecureLink"), null);
		}

		public static void SetSecureLink(string secureLink) {
			PlayerPrefs.SetString(LoginScreen.LocalKey("BRINOLIO.Auth.SecureLink"), secureLink);
		}

		private static void RemoveSecureLink() {
			PlayerPrefs.DeleteKey(LoginScreen.LocalKey("BRINOLIO.Auth.SecureLink"));
		}
		
		public static void TournamentGetCurrent(Action<ResponseData<TournamentTO>> callback) {
			instance.connector.TournamentGetCurrent(response =>
			{
				callback?.Invoke(response);
			});
		}
		
		public static void TournamentRegister(Action<ResponseData<StateTO>> callback) {
			// Registration and unregistration use the generic Call with a route path and no
			// request body, and get a StateTO back.
			instance.connector.Call<StateTO>("v/tournament/reg", null, response => {
				callback?.Invoke(response);
			});
		}
		
		public static void TournamentUnregister(Action<ResponseData<StateTO>> callback) {
			instance.connector.Call<StateTO>("v/tournament/unreg", null, response => {
				callback?.Invoke(response);
			});
		}
		
		public static void FriendGetAll(Action<ResponseData<FriendListTO>> callback) {
			instance.connector.FriendGetAll(response =>
			{
				callback?.Invoke(response);
			});
		}
		
		public static void FriendAdd(long userId, Action<ResponseData<ModelTO>> callback) {
			instance.connector.FriendAdd(userId, response =>
			{
				callback?.Invoke(response);
			});
		}
		
		public static void FriendRemove(long userId, Action<ResponseData<ModelTO>> callback) {
			instance.connector.FriendRemove(userId, response =>
			{
				callback?.Invoke(response);
			});
		}
		
		/// <summary>
		/// Sends the user ids from the social platform together with the list type they belong to.
		/// </summary>
		public static void FriendPush(string[] socialUserUids, FriendsListType listType, Action<ResponseData<ModelTO>> callback) {
			instance.connector.FriendPush(socialUserUids, listType, response =>
			{
				callback?.Invoke(response);
			});
		}

		public static void DeclineRoomRequest(long roomId, Action<ResponseData<ModelTO>> callback) {
			instance.connector.DeclineRoomRequest(roomId, response =>
			{
				callback?.Invoke(response);
			});
		}
	};
}
