/*
 * Signs the player in through Steam and adapts Steam friends, users and avatars to the game's
 * profile types. Authenticate fills the local profile from Steam, asks Steam for an encrypted app
 * ticket and sends it to the game server, falling back to a saved ticket, to offline mode or to a
 * delayed retry. A relogin timer that Authenticate starts at its end runs Authenticate again if
 * Steam's ticket answer doesn't arrive first. LoadFriends collects Steam friend ids and hands them
 * to LoadUsers, which waits for Steam's persona data and avatar for each id before answering once.
 * GetAvatar_INTERNAL turns a Steam avatar handle into a Texture2D, waiting for Steam to finish
 * loading the image when needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using Steamworks;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;
using LocalizationSystem = UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem;

namespace BRINOLIO.Managers.SocialPlatforms
{
    public class SteamSocialPlatform : BaseSocialPlatform
    {
		public class PlatformConfig : PlatformConfigBase
		{
			public override bool canChangePlayer { get { return false; } }
			public override bool nameSaveByDefault { get { return true; } }
			public override bool guestLoginOnFail { get { return true; } }
			public override bool required { get { return false; } }
			public override bool fallbackToEmailPassword { get { return false; } }
			public override bool settingsShowLanguage { get { return false; } }
		}

		private PlatformConfig _config = new PlatformConfig();
		public override PlatformConfigBase config { get { return _config; } }
		

		public override int platformIndex
		{
			// -1 is the key under which this platform's avatars are stored in
			// UserProfile.avatarsByPlatform through SetPlatformAvatar.
			get { return -1; }
		}

		public override void SetupPlatformId(UserInfoSocialBaseTO data)
		{
			// UserProfile.SetInfo calls this through SocialUtils.GetActive, so the Steam id of a
			// server record becomes its generic platform id.
			data.platformId = data.steamId;
		}
		
		// Methods
		private Coroutine WaitAndRelogin(ILocalUser user, Action<bool> onResponse, bool fast)
		{
			// Runs on this.mono, so the wait advances on that component's frame loop.
			return this.mono.StartCoroutine(WaitAndRelogin_YIELD(user, onResponse, fast));
		}

		private IEnumerator<byte> WaitAndRelogin_YIELD(ILocalUser user, Action<bool> onResponse, bool fast)
		{
			// The normal delay grows with each attempt: tryingCounter 0 waits 30 s and
			// tryingCounter 2 waits 40 s, while fast waits 5 s.
			float time = (!fast) ? (30f + (float)this.tryingCounter * 5f) : 5f;
			float timer = 0f;

			Debug.LogWarning("Wait to relogin: " + time);
			while (timer < time)
			{
				// Unscaled time, so a paused or slowed timeScale doesn't stretch the wait.
				timer += Time.unscaledDeltaTime;
				yield return 0;
			}
			// Incremented before re-authenticating, so the next scheduled wait is five seconds
			// longer.
			this.tryingCounter++;
			this.Authenticate(user, onResponse);
		}
		private int tryingCounter = 0;
		private Coroutine waitAndRelogin;

		// Overrides
		public override void Authenticate(ILocalUser user, Action<bool> callback)
		{
			// The profile id is the 64-bit Steam id as decimal text; LoadUsers, LoadFriends and
			// Invite parse ids back with ulong parsing.
			ulong userId = (ulong)SteamUser.GetSteamID();
			LocalProfile userInfo = user as LocalProfile;

			userInfo.SetUserID(userId.ToString());
			userInfo.SetUserName(SteamFriends.GetPersonaName());

			// The avatar may be set after Authenticate returns, when Steam is still loading it.
			GetAvatar_INTERNAL((CSteamID)userId, (avatar) =>
			{
				userInfo.SetPlatformAvatar(this, avatar);
			});

			TrySetDefaultLanguage();

			var lang = SteamApps.GetCurrentGameLanguage();
			// Names are trimmed and lowercased before matching, so a list entry " English "
			// matches the Steam value "english"; with no match the language chosen by
			// TrySetDefaultLanguage stays.
			var index = System.Array.IndexOf(LocalizationSystem.GetLanguagesListString().Select(x => x.Trim().ToLower()).ToArray(), lang.ToLower());
			if (index >= 0)
			{
				Debug.LogWarning("Set Lang index: " + index);
				LocalizationSystem.SetLanguageIndex(index);
			}

			// The current UTC time as a Java-style timestamp, converted to bytes, is the data
			// attached to the ticket request.
			byte[] time = BitConverter.GetBytes(MultiplayerManager.DateTimeToJavaTimeStamp(System.DateTime.UtcNow));
			var callResult = CallResult<EncryptedAppTicketResponse_t>.Create((pCallback, bIOFailure) =>
            {
				// The ticket answer has arrived, so the relogin timer started at the end of
				// Authenticate is stopped.
				this.mono.StopCoroutine(this.waitAndRelogin);
				byte[] ticketEncrypted = new byte[1024];
				if (bIOFailure == true || pCallback.m_eResult != EResult.k_EResultOK)
				{
					Debug.LogWarningFormat("Failed to login: {0}", pCallback.m_eResult);
					// A ticket is saved here in Base64 only after the game server accepted it.
					var lastTicket = PlayerPrefs.GetString("Social.Steam.LastTicket", string.Empty);
					var hasLastTicket = !string.IsNullOrEmpty(lastTicket);
					// Falls back to the saved ticket if there is one. With no saved ticket, only a
					// rate-limit error schedules a retry; any other failure reports failure to
					// the callback.
					if (pCallback.m_eResult == EResult.k_EResultLimitExceeded || hasLastTicket == true)
					{
						if (hasLastTicket == false)
						{
							this.WaitAndRelogin(user, callback, false);
							return;
						}

						// The saved ticket bytes are then sent to the server as if Steam had just
						// issued them.
						ticketEncrypted = System.Convert.FromBase64String(lastTicket);
					}
					else
					{
						callback.Invoke(false);
						return;
					}
				} else
				{
					uint pcbTicket = 0;
					// The buffer starts at 1024 bytes and, on success, is shrunk to the real
					// ticket length pcbTicket.
					if (SteamUser.GetEncryptedAppTicket(ticketEncrypted, ticketEncrypted.Length, out pcbTicket) == false)
					{
						Debug.LogWarning("No Encrypted Ticket");
					}
					else System.Array.Resize(ref ticketEncrypted, (int)pcbTicket);
				}

				Debug.Log("Auth by steam: " + ticketEncrypted.Length);
				// In offline mode the server is skipped: the login counts as a success but the
				// profile stays unauthenticated.
				if (this.offlineMode == true)
				{
					userInfo.SetAuthenticated(false);
					callback.Invoke(true);
				} else
                {
					NetworkManager.AuthSteam(userId, ticketEncrypted, (response) =>
					{
						if (response.WithError() == false)
						{
							userInfo.SetAuthenticated(true);
							// Stored so a later failed Steam ticket request can fall back to this
							// ticket.
							PlayerPrefs.SetString("Social.Steam.LastTicket", Convert.ToBase64String(ticketEncrypted));

							// The callback fires only after friends are loaded and their ids are
							// pushed to FriendsManager as the Steam list.
							Social.Active.LoadFriends(userInfo, (result) =>
							{
								Debug.Log("Steam friends push");
								FriendsManager.Push(userInfo.GetFriendsArrayIDs(), FriendsListType.Steam, (resp) =>
								{
									userInfo.SetAuthenticated(true);
									callback.Invoke(true);
								});
							});
						}
						else
						{
							// NOT_AVAILABLE or BAD_REQUEST switches the game to offline mode and
							// still reports success with an unauthenticated profile; any other
							// error code reports failure.
							if (response.error.code == ErrorCode.NOT_AVAILABLE ||
								response.error.code == ErrorCode.BAD_REQUEST)
							{
								Debug.Log("Auth offline");
								OfflineManager.TurnOffOfflineModeCheck();
								OfflineManager.SetOfflineMode(true, null);
								userInfo.SetAuthenticated(false);
								callback.Invoke(true);
							}
							else
							{
								Debug.LogWarning("Auth Error");
								callback.Invoke(false);
							}
						}
					});
				}
			});
			// Set binds Steam's answer for this request handle to the callResult created above.
			SteamAPICall_t handle = SteamUser.RequestEncryptedAppTicket(time, time.Length);
			callResult.Set(handle);

			// Armed after the request is sent; if no ticket answer stops it first, Authenticate
			// runs again with the same user and callback.
			this.waitAndRelogin = this.WaitAndRelogin(user, callback, false);

		}

		public override void Invite(IProfile profile, string userData = null)
		{
			ulong steamId;
			// Ids that aren't numbers are ignored, and the base class records the invite only when
			// Steam reports it sent.
			if (ulong.TryParse(profile.id, out steamId) == true)
			{
				var sended = SteamFriends.InviteUserToGame((CSteamID)steamId, userData);
				if (sended == true) base.Invite(profile, userData);
			}
		}

		public override bool IsInvited(IProfile profile)
		{
			return base.IsInvited(profile);
		}

		public override bool CanBeInvited(IProfile profile)
		{
			return base.CanBeInvited(profile);
		}

		public override void DropInvite(IProfile profile)
		{
			base.DropInvite(profile);
		}

		public override void AddOtherFriends(List<IProfile> list)
		{
			this.AddOtherFriends(FriendsListType.Steam, list);
		}

		public override void LoadFriends(ILocalUser user, Action<bool> callback)
		{
			// Counts immediate friends and users with a friendship request, so pending requests
			// are loaded too.
			var flags = EFriendFlags.k_EFriendFlagFriendshipRequested | EFriendFlags.k_EFriendFlagImmediate;
			var count = SteamFriends.GetFriendCount(flags);

			List<string> list = new List<string>();
			for (int i = 0; i < count; ++i)
			{
				var friend = SteamFriends.GetFriendByIndex(i, flags);
				list.Add(friend.ToString());
			}
			var impl = user as LocalUser;
			// LoadUsers may answer later, once Steam persona data arrives; loaded stays false when
			// no profiles come back.
			this.LoadUsers(list.ToArray(), (profiles) =>
			{
				var loaded = false;
				if (profiles.Length > 0)
				{
					for (int i = 0; i < profiles.Length; ++i)
					{
						// Relationship mapping: Friend gives Both, RequestInitiator gives AtoB,
						// RequestRecipient gives BtoA, and anything else None.
						EFriendRelationship rel = SteamFriends.GetFriendRelationship((CSteamID)ulong.Parse(profiles[i].id));
						var connectionType = FriendConnection.None;
						if (rel == EFriendRelationship.k_EFriendRelationshipFriend)
						{
							connectionType = FriendConnection.Both;
						}
						else if (rel == EFriendRelationship.k_EFriendRelationshipRequestInitiator)
						{
							connectionType = FriendConnection.AtoB;
						}
						else if (rel == EFriendRelationship.k_EFriendRelationshipRequestRecipient)
						{
							connectionType = FriendConnection.BtoA;
						}

						(profiles[i] as UserProfile).SetIsFriend(connectionType);
					}
					loaded = true;
				}
				// The friends list is replaced even when it comes back empty.
				impl.SetFriends(profiles);

				if (callback != null) callback.Invoke(loaded);
			});
		}

		public override void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			int results = 0;
			// result keeps the positions of userIDs, so a null id leaves a null slot.
			UserProfile[] result = new UserProfile[userIDs.Length];
			var count = userIDs.Length;
			var nonNullCount = 0;
			// total is the number of answers to wait for: ids "1", null, "2" give 2, and the
			// callback fires after the second avatar.
			var total = userIDs.Count(x => x != null);
			for (int i = 0; i < count; ++i)
			{
				if (userIDs[i] == null) continue;

				++nonNullCount;
				// Copies the loop index so each closure writes its own slot.
				var index = i;
				var userID = (CSteamID)ulong.Parse(userIDs[i]);
				result[index] = new UserProfile();
				result[index].SetUserID(userIDs[index]);
				
				System.Action getUserAction = () =>
				{
					var name = SteamFriends.GetFriendPersonaName(userID);
					result[index].SetUserName(name);
					result[index].SetIsFriend(FriendConnection.None);

					GetAvatar_INTERNAL(userID, (avatar) =>
					{
						result[index].SetPlatformAvatar(this, avatar);

						results += 1;
						// Compares against the number of non-null ids, so the callback fires once
						// every real id has its avatar.
						if (results == total && callback != null)
						{
							callback.Invoke(result);
						}
					});
				};
				
				// false means Steam already has this user's data, so the profile is filled at
				// once; otherwise a one-time PersonaStateChange listener for this id fills it when
				// the data arrives.
				if (SteamFriends.RequestUserInformation(userID, false) == false)
				{
					getUserAction.Invoke();
				}
				else
				{
					Callback<PersonaStateChange_t> personaStateChange = null;
					personaStateChange = Callback<PersonaStateChange_t>.Create((pCallback) =>
					{
						if (pCallback.m_ulSteamID == (ulong)userID)
						{
							// Unregistered before filling, so later persona changes for this user
							// don't count the same id again.
							personaStateChange.Unregister();
							getUserAction.Invoke();
						}
					});
				}
			}

			// With no real ids no avatar callback can fire, so the array of nulls is returned
			// here.
			if (nonNullCount == 0 && callback != null)
			{
				callback.Invoke(result);
			}
		}

		private void GetAvatar_INTERNAL(CSteamID id, Action<Texture2D> callback)
		{
			Texture2D avatar = null;
			// A handle of 0 means no avatar and the callback gets null; -1 means Steam is still
			// loading it.
			int image = SteamFriends.GetLargeFriendAvatar(id);
			if (image == 0) {
				callback.Invoke(avatar);
				return;
			}
			if (image == -1) {
				Callback<AvatarImageLoaded_t> avatarLoaded = null;
				avatarLoaded = Callback<AvatarImageLoaded_t>.Create((pCallback) =>
				{
					// Reacts only to this id; after the load it calls itself again, now with a
					// real handle.
					if (pCallback.m_steamID != id) return;
					avatarLoaded.Unregister();
					GetAvatar_INTERNAL(id, callback);
				});
				return;
			}

			uint width, height;
			var result = SteamUtils.GetImageSize(image, out width, out height);
			if (result == true && width > 0 && height > 0) {
				// Four bytes per pixel in RGBA: a 64×64 avatar needs 16384 bytes.
				byte[] data = new byte[width * height * 4];

				result = SteamUtils.GetImageRGBA (image, data, (int)(width * height) * 4);
				if (result == true)
				{
					avatar = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, true);
					avatar.LoadRawTextureData(data);
					avatar.Apply();

					// The texture returned by MirrorTexture replaces the loaded one.
					avatar = avatar.MirrorTexture(false, true);
				}
			}

			// Reached with null when the size or pixel data couldn't be read.
			callback.Invoke(avatar);
		}
    }
}
