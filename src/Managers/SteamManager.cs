using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AOT;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Managers.Replays;
using Steamworks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Debug = UnityEngine.Debug;

namespace BRINOLIO.Managers
{
	public class SteamManager : AuthManager<SteamManager>
	{
		private SteamAPIWarningMessageHook_t steamAPIWarningMessageHook;

		static void SteamAPIDebugTextHook(int nSeverity, StringBuilder pchDebugText)
		{
			Debug.LogWarning(pchDebugText);
		}

		public override IEnumerator Initialize(Action callback)
		{
			// These checks only log; start-up continues even if they fail.
			if (!Packsize.Test())
			{
				Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
			}

			if (!DllCheck.Test())
			{
				Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
			}

			try
			{
				// If Steam needs to relaunch the game through its client, this process quits and
				// initialization stops.
				if (SteamAPI.RestartAppIfNecessary(new AppId_t(0u))) // Replace with your own AppId in your real project
				{
					Debug.LogError("[Steamworks.NET] need restart App", this);

					Application.Quit();
					yield break;
				}
			}
			catch (DllNotFoundException e)
			{ // We catch this exception here, as it will be the first occurence of it.
				Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

				Application.Quit();
				yield break;
			}

			// Initializes the Steamworks API.
			// If this returns false then this indicates one of the following conditions:
			// [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
			// [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
			// [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
			// [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
			// [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
			// Valve's documentation for this is located here:
			// https://partner.steamgames.com/documentation/bootstrap_error
			bool initialized = SteamAPI.Init();
			if (!initialized)
			{
				Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);

				//If Steam init failed, exit adn initialize local
				yield return base.Initialize(callback);
				yield break;
			}

			// The delegate is kept in a field so it stays alive while native code holds it.
			if (steamAPIWarningMessageHook == null)
			{
				steamAPIWarningMessageHook = SteamAPIDebugTextHook;
				SteamClient.SetWarningMessageHook(steamAPIWarningMessageHook);
			}

			//Create new platform
			var platform = new SteamSocialPlatform { mono = this };
			platform.SetReady(true);

			//Init new social interface
			Social.Active = platform;

			// Replays use Steam storage only when Steam started.
			ReplaysManager.RegisterStorage(ReplayStorageBase.StorageType.Steam);

			yield return base.Initialize(callback);
		}

		System.Collections.Generic.List<ulong> invitationsSent = new System.Collections.Generic.List<ulong>();

		void OnDestroy()
		{
			// This initialized is the inherited member, not the local in Initialize.
			if (!initialized)
			{
				return;
			}

			Steamworks.SteamUser.EndAuthSession(Steamworks.SteamUser.GetSteamID());

			// Steam is shut down only after the auth session is ended.
			SteamAPI.Shutdown();
		}

		void Update()
		{
			if (!initialized)
			{
				return;
			}

			// Run Steam client callbacks
			SteamAPI.RunCallbacks();
		}

		void AddInvite_INTERNAL(ulong friendId)
		{
			invitationsSent.Add(friendId);
		}

		void RemoveInvite_INTERNAL(ulong friendId)
		{
			invitationsSent.Remove(friendId);
		}

		bool IsInvited_INTERNAL(ulong friendId)
		{
			return invitationsSent.Contains(friendId);
		}

		public static bool IsInvited(ulong friendId)
		{
			if (!initialized)
			{
				return false;
			}

			return instance.IsInvited_INTERNAL(friendId);
		}

		public static bool SendInvite(ulong friendId, string inputString)
		{
			if (!initialized)
			{
				return false;
			}

			var invited = SteamFriends.InviteUserToGame((Steamworks.CSteamID)friendId, inputString);
			if (invited)
			{
				instance.AddInvite_INTERNAL(friendId);
			}

			// The result is read back from the sent-invite list, so a previously sent invite also
			// gives true.
			return IsInvited(friendId);
		}

		public static void DropInvite(ulong friendId)
		{
			// No initialized check, so this needs a registered instance.
			instance.RemoveInvite_INTERNAL(friendId);
		}

		public static bool CanBeInvited(ulong friendId)
		{
			var state = SteamFriends.GetFriendPersonaState((Steamworks.CSteamID)friendId);
			// Any state other than offline counts as online.
			return state != Steamworks.EPersonaState.k_EPersonaStateOffline;
		}
	}
}
