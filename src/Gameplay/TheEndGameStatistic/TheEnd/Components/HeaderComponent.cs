/*
 * Fills a match header from a history record: time, match id, and localized map and mode names. It
 * then loads the map asynchronously and puts the map's preview image into a preview component
 * resolved through a linker. That preview starts disabled with the replay callback attached.
 * OnBattleUnloaded enables it, so it must run after the map load callback has stored the preview.
 * On deinit the component stops its coroutines, discards the active social platform's last record
 * and drops the replay callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using static BRINOLIO.ServerApi.HistoryListTO;
using BRINOLIO.UI.Components.Common;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

    public class HeaderComponent : WindowComponent {

        public TextComponent matchId;
        public TextComponent map;
        public TextComponent mode;
        public TextComponent time;

        public LinkerComponent mapPreview;

        public LocalizationKey keyMatchId;
        public LocalizationKey keyMap;
        public LocalizationKey keyMode;

        public ButtonComponent saveButton;

        private MapPreviewComponent mapPreviewComponent;
        private System.Action onReplay;

        public void SetInfo(HistoryItem historyItem, System.Action onReplay, System.Action onSave) {

            this.onReplay = onReplay;
            
            this.time.SetValue(historyItem.GetTime());
            this.matchId.SetText(this.keyMatchId, historyItem.matchId);
            this.map.SetText(this.keyMap, (object)LocalizationSystem.Get(MapsManager.GetMapName(historyItem.mapId)));
            this.mode.SetText(
                this.keyMode,
                (object)LocalizationSystem.Get(DatabaseManager.GetSource<LocalizationKey>((DatabaseMap db) => db.GetModTypeLocalization((ModType)historyItem.winMode)))
            );

            MapsManager.instance.LoadMap(historyItem.mapId, (mapInfo) => {

                var mapPreview = this.mapPreview.Get<MapPreviewComponent>();
                // The preview is kept in a field because OnBattleUnloaded enables it later.
                this.mapPreviewComponent = mapPreview;
                
                mapPreview.SetImage(mapInfo.preferences.preview);
                mapPreview.SetDisabled();
                // Replay is wired here, but the preview stays disabled until OnBattleUnloaded.
                mapPreview.SetCallback(this.onReplay);
            });
        }

        public void OnBattleUnloaded() {
            
            this.mapPreviewComponent.SetEnabled();
        }

        public override void OnDeinit(System.Action callback) {

            base.OnDeinit(callback);

            ME.Coroutines.StopAll(this);
            
            SocialUtils.GetActive().DiscardLastRecord();
            
            this.onReplay = null;
        }
    }
}
