/*
 * Admin-only console commands under the alias "f" that add a friend by user id or list friends
 * through FriendsManager, writing to the console screen. Both commands return an empty string at
 * once, and their results appear later as lines added by the success or error callbacks.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("f")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Friends : SubModuleBase
	{
		[Executable, Help("Add friend")]
		public string Add(long userId)
		{
			screen.AddLine("Adding...");
			// The first callback runs on success and the second gets the failed response, which is
			// ignored apart from printing a fixed error line.
			FriendsManager.Add(userId, () =>
			{
				screen.AddLine("Friend #{0} added successfully", userId);
			}, (resp) =>
			{
				screen.AddLine("Friend info pulling error.");
			});

			return string.Empty;
		}

		[Executable, Help("Prints list of friends")]
		public string List()
		{
			screen.AddLine("Pulling...");
			// The third argument is passed as false. Each friend prints as id, user name and
			// experience, filled into the format placeholders in order.
			FriendsManager.GetFriends((friends) =>
			{
				foreach (var friend in friends)
				{
					screen.AddLine("Friend #{0} {1}: {2} exp", friend.id, friend.userName, friend.experience);
				}
			}, (resp) =>
			{
				screen.AddLine("Friends list pulling error.");
			}, false);

			return string.Empty;
		}
	}
}
