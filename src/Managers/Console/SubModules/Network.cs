/*
 * Admin-only battle console commands under the alias "net", built on SubModuleBattle. Unpack
 * decodes a base64 RPC package and logs its header fields. SetLogState toggles TCP logging on the
 * network board. The last two commands dump the time-sync client state or print the current battle
 * state, returning a message when that object is absent.
 */
using System;
using JetBrains.Annotations;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.HUD;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("net")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Network : SubModuleBattle
	{
		[Executable, Help("Unpack base64 package")]
		public string Unpack(string data)
		{
			// Invalid base64 throws here, before the try block, so that exception leaves the
			// command.
			var uncompressed = Convert.FromBase64String(data);

			Debug.Log("Unpacked bytes: " + uncompressed.Length);

			// Any deserialization failure is logged with LogException, and the command still
			// returns an empty string.
			try
			{
				var package = NetworkRPC.Deserialize(uncompressed);

				Debug.Log("MethodName: " + package.methodName);
				Debug.Log("PlayerIndex: " + package.header.playerIndex);
				Debug.Log("PlayerOrder: " + package.header.playerOrder);
				Debug.Log("Tick: " + package.header.tick);
				Debug.Log("GroupIndex:" + package.networkGroupIndex);
				Debug.Log("NetworkID: " + package.networkId);
				Debug.Log("Parameters Length: " + package.parameters.Length);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}

			return string.Empty;
		}

		[Executable, Help("Set log state")]
		public string SetLogState(bool state)
		{
			// Sets the board's logTcp flag directly, so true turns logging on and false turns it
			// off.
			NetworkManager.instance.board.logTcp = state;
			return string.Empty;
		}

		[Executable, Help("Dump TimeSyncCore state")]
		public string DumpTimeSyncState()
		{
			if (NetworkManager.instance.timeSyncClient != null)
			{
				NetworkManager.instance.timeSyncClient.DebugDumpState();
				return string.Empty;
			}

			return "TimSyncClient doesn't exist!";
		}

		[Executable, Help("Prints current battle state hash")]
		public string Hash()
		{
			// Without a current battle, the command returns the "doesn't exist" message instead of
			// printing.
			if(BRINOLIO.Gameplay.Battle.current != null)
			{
				// Prints the current state's string form on the console screen.
				screen.AddLine(BRINOLIO.Gameplay.Battle.current.currentState.ToString());
				return string.Empty;
			}

			return "Battle doesn't exist!";
		}
	}
}
