/*
 * Shows a finished match's id, map title, win-mode name and duration from a history item. The
 * title comes from MapsManager loading the map by its id. The mode label is a localization key
 * looked up in the map database.
 */
using BRINOLIO.Database.Managers;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components
{
	public class MapInfoComponent : WindowComponent
	{
		public TextComponent match;
		public TextComponent map;
		public TextComponent mode;
		public TextComponent duration;
		
		public void SetInfo(BRINOLIO.ServerApi.HistoryListTO.HistoryItem historyItem)
		{
			this.match.SetValue(historyItem.matchId);

			var mapInfo = BRINOLIO.Managers.MapsManager.instance.LoadMap(historyItem.mapId);
			this.map.SetText(mapInfo.title);

			// winMode is cast to ModType so that the map database can return its localization key.
			this.mode.SetText(DatabaseManager.GetSource<LocalizationKey>((BRINOLIO.Database.DatabaseMap db) => db.GetModTypeLocalization((BRINOLIO.Gameplay.Modules.Mods.ModType)historyItem.winMode)));

			this.duration.SetValue(historyItem.GetTime());
		}
	}
}
