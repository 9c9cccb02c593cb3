using System;
using System.Collections;
using System.Collections.Generic;
using BRINOLIO;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;

namespace BRINOLIO.Managers
{
	public class PSNManager : BaseManager<PSNManager>
	{

		private bool _initialized;

		/// <summary>
		/// Whether or not the addon has finished initializing itself with the PSN library.
		/// </summary>
		public static bool initialized
		{
			get { return IsRegistered() && instance._initialized; }
		}

		public override IEnumerator Initialize(Action callback)
		{
			// Nothing in this manager sets this to true, so every static call guarded by
			// initialized returns early.
			_initialized = false;

			return base.Initialize(callback);
		}

		public void LateUpdate()
		{
		}

		/// <summary>
		/// The username of the current player.
		/// </summary>
		public string accountName;


		/// <summary>
		/// The unique ID of the current player.
		/// </summary>
		public ulong accountId;

		/// <summary>
		/// if the psn manager is fully initialized and the user logged in
		/// </summary>
		public bool isReady;


		private Dictionary<string, Texture2D> avatars = new Dictionary<string, Texture2D>();


		public static string GetUsername()
		{
			if (instance.accountName == null)
			{
				// With no account name, a placeholder name is built from the server user id.
				return string.Format("Warlord{0}", SocialUtils.GetActive().GetLocalProfile().serverUserId);
			}
			return instance.accountName;
		}

		public static void SetPadColor(Color32 playerColor)
		{
		}

		public static bool IsLoggedOn()
		{
			return false;
		}

		public static void Login(Action<ResponseData<AuthResponseTO>> onResponse)
		{
		}


		public static Texture2D GetAvatar(string psnId)
		{
			if (!initialized)
			{
				return null;
			}

			if (string.IsNullOrEmpty(psnId))
			{
				return null;
			}

			return instance.GetAvatar_INTERNAL(psnId);
		}

		private Texture2D GetAvatar_INTERNAL(string psnId)
		{
			var playerId = psnId;

			Texture2D tex;

			if (avatars.TryGetValue(playerId, out tex))
			{
				return tex;
			}

			// Returns null when the avatar is not cached; nothing here loads or caches it.
			return tex;
		}
	}
}
