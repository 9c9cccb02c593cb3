/*
 * Admin-only console commands under the alias "i" that inspect and change which joysticks are
 * assigned to which players through JoystickInputModule, and switch mouse-scroll logging on the
 * current battle. A returned non-empty string is the console's message to the user, while detailed
 * output goes line by line to the screen. Joysticks and Players print the same framed layout, with
 * each entry's own ToString followed by its assigned counterparts.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("i")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Input : SubModuleBase
	{
		/// <summary>
		/// On is 0 and Off is 1, so the console can take either name for LogScroll.
		/// </summary>
		public enum SwitchMode : int { On, Off }

		[Executable, Help("Show all connected joystick info")]
		public string Joysticks()
		{
			var info = JoystickInputModule.GetJoysticksInfo();

			// With nothing connected, the message is returned before the separator line is
			// printed.
			if (info.Any() == false) return "Joysticks not found";

			screen.AddLine("----------------------------------------------");

			foreach (var controller in info)
			{
				screen.AddLine(controller.ToString());

				// A joystick with no players, whether the list is null or empty, still gets its
				// description and a blank separator line.
				if (controller.players == null || controller.players.Any() == false)
				{
					screen.AddLine(string.Empty);
					continue;
				}

				foreach (var player in controller.players)
				{
					screen.AddLine($"    [Assigned Player] ID: {player}");
				}

				screen.AddLine(string.Empty);
			}

			screen.AddLine("----------------------------------------------");

			return string.Empty;
		}

		[Executable, Help("Show all connected players info")]
		public string Players()
		{
			var info = JoystickInputModule.GetPlayersInfo();

			if (info.Any() == false) return "Players not found";

			screen.AddLine("----------------------------------------------");

			foreach (var controller in info)
			{
				screen.AddLine(controller.ToString());

				if (controller.joysticks == null || controller.joysticks.Any() == false)
				{
					screen.AddLine(string.Empty);
					continue;
				}

				foreach (var joystick in controller.joysticks)
				{
					screen.AddLine($"    [Assigned Joystick] ID: {joystick}");
				}
			}

			screen.AddLine("----------------------------------------------");

			return string.Empty;
		}

		[Executable, Help("Assign joystick to player (and deassing from other players)")]
		public string Assign(int playerId, int controllerId)
		{
			// The console takes playerId first, but the module call takes controllerId first, so
			// the arguments are swapped here on purpose. A false result from the module becomes
			// the not-found message.
			return JoystickInputModule.AssignJoystickToPlayer(controllerId, playerId) ? string.Empty : "Controlled or player has been not found";
		}

		[Executable, Help("Deassign joystick from player")]
		public string Deassign(int playerId, int controllerId)
		{
			return JoystickInputModule.DeassignJoystickFromPlayer(controllerId, playerId) ? string.Empty : "Controlled or player has been not found";
		}

		[Executable, Help("Log the mouse scroll values (On/Off)")]
		public string LogScroll(SwitchMode mode)
		{
			// Without a running battle the command returns silently and changes nothing.
			if (BRINOLIO.Gameplay.Battle.current == null) return string.Empty;

			// Only On enables logging, so Off or any other value sets the flag to false.
			BRINOLIO.Gameplay.Battle.current.input.mouseScrollLogging = mode == SwitchMode.On;

			return string.Empty;
		}
	}
}
