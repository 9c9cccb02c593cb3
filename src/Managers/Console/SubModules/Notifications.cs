/*
 * Console commands under the alias "n", carrying no AccessLevel attribute, that add a system
 * notification with the given subject and body through NotificationsManager. Both overloads build
 * the same warning-priority notification marked new, with lifetime -1 and timestamp 1000, and
 * differ only in where the id comes from.
 */
using System;
using JetBrains.Annotations;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Notifications;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("n")]
	[UsedImplicitly]
	public class Notifications : SubModuleBase
	{
		[Executable, Help("Adding System Notification")]
		public string System(string subject, string body)
		{
			// The id is reserved through GetNextId before AddNew, so the printed id matches the
			// stored notification.
			var id = NotificationsManager.GetNextId();
			var notification = new NotificationSystem
			{
				id = id,
				timestamp = 1000L,
				isNew = true,
				lifetime = -1f,
				priority = NotificationPriority.Warning,
				subject = subject,
				body = body
			};
			NotificationsManager.AddNew(notification);
			screen.AddLine("Added with id: #{0}", id);

			return string.Empty;
		}

		[Executable, Help("Adding System Notification With Custom ID")]
		public string System(int id, string subject, string body)
		{
			// The caller's id is used as given, and this method does not check it against existing
			// notifications.
			var notification = new NotificationSystem
			{
				id = id,
				timestamp = 1000L,
				isNew = true,
				lifetime = -1f,
				priority = NotificationPriority.Warning,
				subject = subject,
				body = body
			};
			NotificationsManager.AddNew(notification);
			screen.AddLine("Added with id: #{0}", id);

			return string.Empty;
		}
	}
}
