
/*
 * A clickable row in the replays list that shows one match history entry: id, start time,
 * duration, localized map name, player names and mode. The owning ReplaysViewComponent supplies
 * the entry, the row index and a select callback through SetInfo. A click, or a hover when
 * selectOnHover is set, reports the row back through that callback. The highlight is taken from
 * the view's stored selected index each time the row is filled.
 */
using System;

using UnityEngine;

using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Menu.ReplaysTab.Components {
    public class ReplaysCellComponent : ButtonComponent {

        [Header("Replays Cell Component")]
        public CanvasGroup group;
        public TextComponent number;
        public TextComponent datetime;
        public TextComponent duration;
        public TextComponent map;
        public TextComponent players;
        public TextComponent mode;
        public LocalizationKey coopKey;
        public LocalizationKey ffaKey;
        public GameObject selectedContainer;

        private ButtonComponent playAction;

        private ServerApi.HistoryListTO.HistoryItem item;
        private Action<ReplaysCellComponent, int> onSelect;
        private int index;
        private bool selectOnHover;
        private ReplaysViewComponent view;

        public override void OnInit() {

            base.OnInit();

            this.SetCallbackHover(this.OnHover);

        }

        public void SetInfo(ServerApi.HistoryListTO.HistoryItem item, ReplaysViewComponent view, int index, Action<ReplaysCellComponent, int> onSelect, bool selectOnHover) {
            this.view = view;
            this.selectOnHover = selectOnHover;
            this.item = item;
            this.onSelect = onSelect;
            this.index = index;

            // Entries recorded by any other client version are dimmed to half alpha and disabled.
            // Only an exact string match with the current version leaves the row clickable.
            if (item.clientVersion == ProductInfo.VERSION.ToString()) {
                this.group.alpha = 1f;
                this.SetEnabled();
            } else {
                this.group.alpha = 0.5f;
                this.SetDisabled();
            }

            this.number.SetValue(item.matchId);
            this.datetime.SetValue(item.startBattleTime, TextValueFormat.Date);
            // Duration is end minus start, formatted as time; for example, a start of 100 and an
            // end of 460 give 360.
            this.duration.SetValue((item.endBattleTime - item.startBattleTime), TextValueFormat.Time);
            this.map.SetText($"{LocalizationSystem.Get(Managers.MapsManager.GetMapName(item.mapId))} ({item.mapId})");

            var names = new System.Text.StringBuilder();
            // Names are joined in list order with comma separators. Entries whose userInfo is null
            // add no name.
            for (int i = 0; i < item.players.Length; ++i) {
                var player = item.players[i];
                if (player.userInfo == null) continue;
                names.Append(player.userInfo.name);
                if (i < item.players.Length - 1) {
                    names.Append(", ");
                }
            }
            this.players.SetText(names.ToString());

            var mode = (Database.Map.Mode)item.mode;
            // Any mode value other than COOP is labeled with the ffa key.
            this.mode.SetText(mode == Database.Map.Mode.COOP ? this.coopKey : this.ffaKey);

            // The highlight follows the view's stored index, so refilling a row after the
            // selection changes redraws the marker from that index.
            if (this.view.GetSelectedItemIndex() == this.index) {
                this.SelectItem();
            } else {
                this.DeselectItem();
            }

            this.SetCallback(() => { this.OnShowReplay(); });
        }

        /// <summary>
        /// With selectOnHover, hovering in both highlights the row and reports it as selected.
        /// Hovering out only removes the highlight; the view's stored selection is left as it was.
        /// </summary>
        private void OnHover(bool state) {
            if (this.selectOnHover == true) {
                if (state == true) {
                    this.SelectItem();
                    this.OnShowReplay();
                } else {
                    this.DeselectItem();
                }
            }
        }

        public void SelectItem() {
            this.selectedContainer.SetActive(true);
        }

        public void DeselectItem() {
            this.selectedContainer.SetActive(false);
        }

        public ServerApi.HistoryListTO.HistoryItem GetItem() {
            return this.item;
        }

        private void OnShowReplay() {

            if (this.onSelect != null)
                this.onSelect(this, this.index);

        }

    }
}
