/*
 * Bridges GameKit game-session calls between managed and native code. Each operation has one
 * static slot for the pending managed callback and a matching static method marked
 * MonoPInvokeCallback, which native code calls with the result. That method invokes the stored
 * callback and then clears the slot. The request methods have empty bodies,
 * IsGameSessionApiAvailable returns false and GetCurrentPlayers returns an empty string.
 */
using System;
using System.Runtime.InteropServices;

namespace UnityEngine.iOS.GameKit
{
	public class UnityGameSession
	{
		/// <summary>
		/// Signature that declares CreateSessionCallback as callable from native code.
		/// </summary>
		public delegate void CreateSessionDelegate(bool success, string sessionId);
		/// <summary>
		/// Cdecl native signature; SizeParamIndex 3 makes the marshaller size both string arrays
		/// from the count argument.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void LoadingSessionsDelegate(bool success, 
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex=3)] string[] sessionIds, 
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex=3)] string[] titles, long count);

		/// <summary>
		/// SizeParamIndex 7 sizes both player arrays from the trailing count argument.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void LoadingSessionDelegate(bool success, string sessionId, string title, 
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex=7)] string[] playerIds, 
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex=7)] string[] playerNames, 
			 string owner, int maxPlayers, long count);
		private delegate void CloudPlayerIdDelegate(bool success, string playerId);
		private delegate void SharingUrlDelegate(bool success, string url);
		private delegate void InviteCompletedDelegate(bool success, string[] recipients);

		/// <summary>
		/// One pending callback per operation; the fields are static, so all callers share the same
		/// slot.
		/// </summary>
		private static Action<bool, string> createSessionCallback;
		private static Action<bool, string[], string[]> loadingSessionsCallback;
		private static Action<bool, string, string, string[], string[], string, int> loadingSessionCallback;
		private static Action<bool, string> cloudPlayerCallback;
		private static Action<bool, string> sharingUrlCallback;
		private static Action<bool, string[]> inviteCallback;

		[AOT.MonoPInvokeCallback(typeof(CreateSessionDelegate))]
		public static void CreateSessionCallback(bool success, string sessionId)
		{
			// The callback is invoked and then cleared, so each stored callback runs at most once,
			// and a repeated native report with nothing stored is ignored.
			if(createSessionCallback != null)
			{
				createSessionCallback(success, sessionId);
				createSessionCallback = null;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(LoadingSessionsDelegate))]
		public static void LoadingSessionsCallback(bool success, string[] sessionIds, string[] titles, long count)
		{
			if (loadingSessionsCallback != null)
			{
				// count is not forwarded; the managed callback sees it only as the length of the
				// arrays.
				loadingSessionsCallback(success, sessionIds, titles);
				loadingSessionsCallback = null;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(LoadingSessionDelegate))]
		public static void LoadingSessionCallback(bool success, string sessionId, string title, string[] playerIds,
			string[] playerNames, string owner, int maxPlayers, long count)
		{
			if (loadingSessionCallback != null)
			{
				// maxPlayers is passed on, while count is dropped as in LoadingSessionsCallback.
				loadingSessionCallback(success, sessionId, title, playerIds, playerNames, owner, maxPlayers);
				loadingSessionCallback = null;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(CloudPlayerIdDelegate))]
		public static void CloudPlayerIdCallback(bool success, string playerId)
		{
			if (cloudPlayerCallback != null)
			{
				// The remaining callbacks follow the same invoke-then-clear pattern.
				cloudPlayerCallback(success, playerId);
				cloudPlayerCallback = null;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(SharingUrlDelegate))]
		public static void SharingUrlCallback(bool success, string url)
		{
			if (sharingUrlCallback != null)
			{
				sharingUrlCallback(success, url);
				sharingUrlCallback = null;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(InviteCompletedDelegate))]
		public static void InviteCompletedCallback(bool success, string[] recipients)
		{
			if (inviteCallback != null)
			{
				inviteCallback(success, recipients);
				inviteCallback = null;
			}
		}

		public static void CreateGameSession(string title, int maxPlayers, Action<bool, string> callback)
		{
		}

		public static void GetCloudPlayerID(Action<bool, string> callback)
		{
		}

		public static void InviteToCurrentGameSession(string message, string attach, Action<bool, string[]> callback)
		{
		}

		public static bool IsGameSessionApiAvailable()
		{
			// Returns false unconditionally.
			return false;
		}

		public static void LoadSessions(Action<bool, string[], string[]> callback)
		{
		}

		public static void LoadSession(string sessionID, Action<bool, string, string, string[], string[], string, int> callback )
		{
		}

		public static string GetCurrentPlayers()
		{
			return string.Empty;
		}

		public static void RemoveSession(string sessionID)
		{
		}

		public static void RemoveAllSessions()
		{
		}

		public static void GetCurrentGameSessionSharingUrl(Action<bool, string> callback)
		{
		}
	}
}
