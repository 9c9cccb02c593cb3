/*
 * Admin-only console commands under the alias "p" for local profile 0. Update replaces the local
 * profile with the server copy. The Add and Set commands edit resources through
 * GetLocalProfileForEdit. The remaining commands print resources, id, heroes, awards or a status
 * block. ResetUser deletes the cached "duid" PlayerPrefs key and then shows the status, so the
 * change can be checked at once.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.KeyboardControl;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Console.SubModules
{
	[Alias("p")]
	[AccessLevel(AccessGroup.Admin)]
	[UsedImplicitly]
	public class Profile : SubModuleBase
	{
		[Executable, Help("Update")]
		public void Update()
		{
			Debug.Log("Updating...");
			// The server response replaces the local profile only on success. On error the local
			// copy is left as it was.
			NetworkManager.GetProfile((resp) =>
			{
				if(!resp.WithError())
				{
					SocialUtils.GetActive().SetLocalProfile(resp.data);
					Debug.Log("Done");
				}
				else
				{
					Debug.LogError(string.Format("Error: {0}", resp.error.text));
				}
			});
		}

		[Executable, Help("Add Resources Gems")]
		public void AddGems(int value)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			// Only gems is set, so the other fields of the CostResources keep their defaults.
			profile.AddResources(new CostResources { gems = value });
		}

		[Executable, Help("Add Resources Gold")]
		public void AddGold(int value)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			profile.AddResources(new CostResources { gold = value });
		}

		[Executable, Help("Add Resources")]
		public void AddResources(int gems, int gold, int mercury, int sulfur, int crystals, int wood, int ore)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			// Builds one CostResources from the gems and gold arguments and passes it to the
			// profile.
			profile.AddResources(new CostResources { gems = gems, gold = gold });
		}

		[Executable, Help("Set Resources")]
		public void SetResources(int gems, int gold, int mercury, int sulfur, int crystals, int wood, int ore)
		{
			var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
			// SetResources replaces the values rather than adding to them, using the same gems and
			// gold fields.
			profile.SetResources(new CostResources { gems = gems, gold = gold });
		}

		[Executable, Help("Print Resources")]
		public void Resources()
		{
			var profile = SocialUtils.GetActive().GetLocalProfile(0);

			Debug.Log("Resources: " + profile.resources);
		}

		[Executable, Help("Print User ID")]
		public void Id()
		{
			var profile = SocialUtils.GetActive().GetLocalProfile(0);

			Debug.Log("\tID: " + profile.serverUserId);
		}

		[Executable, Help("Prints user heroes")]
		public string Heroes()
		{
			var profile = SocialUtils.GetActive().GetLocalProfile(0);
			foreach (var hero in profile.heroes)
			{
				// Heroes missing info or charges are skipped without output.
				if (hero.info != null && hero.charges != null)
				{
					// Charges print as count/countMax, and the seconds print as sec/secMax,
					// followed by secUnlim.
					Debug.Log($"ID: {hero.info.clientId}, Level: {hero.level}, Souls: {hero.souls}, Charges: {hero.charges.count}/{hero.charges.countMax}, Charges Secs: {hero.charges.sec}/{hero.charges.secMax}, Charges Unlim: {hero.charges.secUnlim}");
				}
			}

			return string.Empty;
		}

		[Executable, Help("Prints user awards")]
		public string Awards()
		{
			var awards = AwardsManager.GetMyAwards();

			foreach (var award in awards)
			{
				Debug.Log($"{award.clientId}, {award.name}");
			}

			return string.Empty;
		}

		[Executable, Help("Prints user status")]
		public string Status()
		{
			var profile = SocialUtils.GetActive().GetLocalProfile(0);

			screen.AddLine("------------------------------------------------");

			// Prints the DUID from UsersManager next to the one cached in PlayerPrefs, so the two
			// can be compared.
			screen.AddLine("DUID: {0}", UsersManager.GetUID());
			screen.AddLine("ID: {0}#{1}", profile.userName, profile.id);
			screen.AddLine("User Cache (DUID): {0}", PlayerPrefs.GetString("duid"));

			// The hero line appears only when the profile has a hero item.
			if(profile != null && profile.GetHeroItem() != null)
			{
				screen.AddLine("Hero ID: {0}", profile.GetHeroInfo().clientId);
			}

			screen.AddLine("------------------------------------------------");

			return string.Empty;
		}

		[Executable, Help("Resets user cache")]
		public string ResetUser()
		{
			PlayerPrefs.DeleteKey("duid");

			// Status runs right after the deletion, so its cache line reflects the removed key
			// while GetUID is printed as it stands.
			return Status();
		}
	}
}
