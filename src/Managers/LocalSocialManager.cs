/*
 * Installs a ready local social platform as Unity's active Social implementation, then runs the
 * shared AuthManager initialization with the given callback.
 */
using System;
using System.Collections;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BRINOLIO.Managers
{
	public class LocalSocialManager : AuthManager<LocalSocialManager>
	{
		public override IEnumerator Initialize(Action callback)
		{
			var platform = new LocalSocialPlatform { mono = this };
			platform.SetReady(true);
			Social.Active = platform;
			return base.Initialize(callback);
		}
	}
}
