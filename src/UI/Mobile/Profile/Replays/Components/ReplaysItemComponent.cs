/*
 * Fills one replay row from a history item: map preview and title, match number, duration, start
 * time and the list of players. The map is looked up by the item's map id. Replay is offered only
 * when the item's client version string equals the running product version; otherwise an error
 * text is shown instead. Each player sub-row gets the map id so it can resolve that player's flag.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Replays;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using HistoryItem = BRINOLIO.ServerApi.HistoryListTO.HistoryItem;
using BRINOLIO.UI.Menu.Components;
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Mobile.Profile.Replays.Components
{
    public class ReplaysItemComponent : ListComponent
    {
        public ImageComponent preview;
        public TextComponent mapCaption;
        public TextComponent matchId;
        public TextComponent duration;
        public TextComponent datetime;
        public TextComponent playError;
        public LinkerComponent playButtonLinker;

        private ButtonComponent playButton;

        public void SetInfo(HistoryItem historyItem, Action callback)
        {
            bool isActiveVersion = true;
            playButtonLinker.Get(out this.playButton);
            MapBaseInfo mapInfo = MapsManager.instance.LoadMap(historyItem.mapId);

            // This is an exact string match. Any difference in the recorded client version counts
            // as a mismatch.
            bool versionStatus = historyItem.clientVersion == ProductInfo.VERSION.ToString();

            preview.SetImage(mapInfo.preferences.preview);
            mapCaption.SetText(mapInfo.title);
            matchId.SetText(string.Format("#{0}", historyItem.matchId));
            // Duration is derived as end minus start in the item's own time units. For example, a
            // start of 1000 and an end of 1600 gives 600.
            duration.SetValue(historyItem.endBattleTime - historyItem.startBattleTime);
            datetime.SetValue(historyItem.startBattleTime);

            playError.ShowHide(versionStatus == false);
            // Because isActiveVersion is true, the play button shows exactly when the versions
            // match. That is the opposite case to playError.
            playButtonLinker.ShowHide(versionStatus == isActiveVersion);
            playButton.SetCallback(callback);

            SetItems<ReplaysItemPlayerComponent>(historyItem.players.Length, (item, index) =>
            {
                item.SetInfo(mapInfo.mapId, historyItem.players[index]);
            });
        }
    }
}
