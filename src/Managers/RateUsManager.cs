/*
 * Chooses between the rate-us prompt and the plain continuation while a campaign is active. The
 * decision is recorded in PlayerPrefs under a key built from the game-data version and the map id,
 * so each map gets at most one prompt per version.
 */
using System;
using UnityEngine;

namespace BRINOLIO.Managers
{
	public class RateUsManager : BaseManager<RateUsManager>
	{
		public static void CheckRateUs(Action showRateUsCallback, Action callback)
		{
			if (CampaignManager.IsActive())
			{
				int mapId = CampaignManager.GetMapInfo().mapId;
				string keyVersion = string.Format("Temp.RateUs.{0}.{1}", UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem.Get(new UnityEngine.UI.Windows.Plugins.GameData.GDInt("RateUs|Version")), mapId);
				bool show = PlayerPrefs.GetInt(keyVersion, 0) == 0;
				if (show && UnityEngine.UI.Windows.WindowSystem.GetCurrentRuntimePlatform() != RuntimePlatform.tvOS)
				{
					bool showByCampaings = false;
					int count = UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem.Get(new UnityEngine.UI.Windows.Plugins.GameData.GDInt("RateUs|Count"));
					// Scans the configured mission ids for the current map. For example, with
					// RateUs|Count 2, MissionId0 5 and MissionId1 9, a mapId of 9 matches on the
					// second pass.
					for (int i = 0; i < count; ++i)
					{
						int missionId = UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem.Get(new UnityEngine.UI.Windows.Plugins.GameData.GDInt(string.Format("RateUs|MissionId{0}", i)));
						bool isMap = missionId == mapId;
						if (isMap)
						{
							showByCampaings = true;
							break;
						}
					}
					if (showByCampaings)
					{
						PlayerPrefs.SetInt(keyVersion, 1);
					}
					else
					{
						callback();
						return;
					}
				}
				else
				{
					callback();
					return;
				}
			}
			// Reached when no campaign is active, or when a matching map has just been marked as
			// shown.
			showRateUsCallback();
		}
	}
}
