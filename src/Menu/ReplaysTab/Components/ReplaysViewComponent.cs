/*
 * A tabbed list of replay headers with a go button that plays the chosen entry. Picking a tab
 * loads headers from the storage that DetectStorageType maps that tab to, fills one
 * ReplaysCellComponent per entry and clears the selection. Cells report their index, which is
 * stored here and read back by every cell on ReloadData. The go button and the console Y key are
 * shown only while an item is selected. In offline mode tab 0 is disabled and tab 1 is selected
 * instead.
 */
using BRINOLIO.ServerApi;

using System;
using System.Linq;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;


using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Replays;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.Managers.Input;

namespace BRINOLIO.Menu.ReplaysTab.Components {
    public class ReplaysViewComponent : ListViewComponent {
        public Tabs tabs;
        public LinkerComponent goButtonLinker;

        private GoButtonComponent goButton;

        private HistoryListTO data;
        private Action<ReplaysCellComponent> onSelect;

        private HistoryListTO.HistoryItem selectedItem;
        private int selectedItemIndex = -1;

        /// <summary>
        /// The go button must be fetched from its linker before UpdateButton runs, because
        /// UpdateButton dereferences it.
        /// </summary>
        public override void OnInit() {
            base.OnInit();
            this.goButtonLinker.Get(ref this.goButton);
            this.goButton.SetCallback(() => this.Play());

            this.Init(index => this.OnChangeTab(index));
            this.UpdateButton();
        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            var consoleKeys = this.GetWindow().GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.Clear();
                consoleKeys.AddDefaults();
                // When the console keys module is present, the start key plays the selected replay
                // just as the go button does.
                consoleKeys.SetStartDefault(d => this.Play());
                consoleKeys.AddSelector(this.tabs.GetItem(0));
            }

            this.UpdateButton();

            // Offline mode selects tab 1 through OnOfflineModeChanged instead of tab 0, so tab 0's
            // list is not requested while offline.
            if (SocialUtils.IsOfflineMode() == true) {
                this.OnOfflineModeChanged(true);
            } else {
                this.SelectTab(0);
            }

        }

        public override void OnManualEvent<T>(T data) {

            base.OnManualEvent(data);
            if (data is Managers.SocialPlatforms.IOfflineModeChanged) {
                this.OnOfflineModeChanged(((Managers.SocialPlatforms.IOfflineModeChanged)(object)data).offlineMode);
            }

        }

        public void OnOfflineModeChanged(bool offlineMode) {

            if (offlineMode == true) {
                this.tabs.GetItem<ButtonComponent>(0).SetTextAlpha(0.5f);
                this.tabs.GetItem<ButtonComponent>(0).SetDisabled();
                this.SelectTab(1);
            } else {
                this.tabs.GetItem<ButtonComponent>(0).SetTextAlpha(1f);
                this.tabs.GetItem<ButtonComponent>(0).SetEnabled();
            }

        }

        private void OnChangeTab(int tabIndex) {

            var selectOnHover = false;

            var consoleKeys = this.GetWindow().GetModule<ConsoleKeys>();
            // Cells select on hover only when the window has the console keys module.
            if (consoleKeys != null) selectOnHover = true;

            var storageType = HistoryListTO.HistoryItem.DetectStorageType(tabIndex == 1);

            this.BeginLoad();
            ReplayStorageBase storage = ReplaysManager.GetStorage(storageType);
            // In the load callback, a null list hides the whole view through SetError. EndLoad
            // runs in both cases.
            storage.LoadRawHeadersDataTO((list) => {

                if (list != null) {

                    this.SetData(list, this.OnSelect, selectOnHover);

                } else {

                    this.SetError();

                }

                this.EndLoad();

            });

            // The selection is cleared right after the load is requested, so the go button hides
            // until a row of the new tab is picked.
            this.ResetSelection();
            this.UpdateButton();

        }

        private void OnSelect(ReplaysCellComponent item) {

            this.UpdateButton();

        }

        private void UpdateButton() {

            var hasSelected = this.GetSelectedItem() != null;

            var consoleKeys = this.GetWindow().GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                if (hasSelected == true) {
                    consoleKeys.Show(Manager.InputKey.Y);
                } else {
                    consoleKeys.Hide(Manager.InputKey.Y);
                }
            }

            // The go state is always set to true; only the button's visibility tracks the
            // selection.
            this.goButton.SetGoButtonState(true);
            this.goButton.ShowHide(hasSelected);

        }

        private void Play() {

            if (this.GetSelectedItem() != null)
                this.Play(this.GetSelectedItem());

        }

        public void Play(HistoryListTO.HistoryItem item) {

            // Players with a null userInfo are skipped here, as the cell does.
            var users = item.players.Where(x => x.userInfo != null).Select(x => x.userInfo.platformId).ToArray();

            // Player profiles are loaded first so their avatars are cached before the waiting
            // screen opens with the history item.
            SocialUtils.GetActive().LoadUsers(users, profiles => {

                SocialUtils.GetActive().AddAvatarsToCache(
                    profiles.Select(x => x.id).ToArray(),
                    profiles.Select(x => x.image).ToArray()
                );

                WindowSystem.Show<WaitingScreen>(w => {
                    w.OnParametersPass(item);
                });

            });

        }

        public void Init(System.Action<int> onTabSelect) {

            this.tabs.SetCallback(
                (button, index) => {
                    onTabSelect(index);
                }
            );

        }

        public void SelectTab(int index) {

            this.tabs.Select(index);

        }

        public void SetError() {

            this.Hide();

        }

        public void SetData(HistoryListTO data, Action<ReplaysCellComponent> onSelect, bool selectOnHover) {

            this.data = data;
            this.onSelect = onSelect;

            this.UpdateData(selectOnHover);
            this.Show(animate: false);

        }

        /// <summary>
        /// The index and item are stored before the outer callback runs, so its UpdateButton sees
        /// the new selection. ReloadData then lets every cell redraw its highlight against
        /// selectedItemIndex.
        /// </summary>
        private void OnSelect(ReplaysCellComponent item, int index) {

            this.selectedItemIndex = index;
            this.selectedItem = item.GetItem();

            if (this.onSelect != null) this.onSelect(item);
            this.ReloadData();

        }

        public void ResetSelection() {

            this.selectedItem = null;
            // -1 matches no row index, so no cell shows as selected.
            this.selectedItemIndex = -1;
            this.ReloadData();

        }

        public ServerApi.HistoryListTO.HistoryItem GetSelectedItem() {

            return this.selectedItem;

        }

        public int GetSelectedItemIndex() {

            return this.selectedItemIndex;

        }

        public void UpdateData(bool selectOnHover) {

            // UpdateData dereferences data, so SetData must have stored a list first.
            this.SetItems<ReplaysCellComponent>(this.data.list.Count, (element, index) => {

                element.SetInfo(this.data.list[index], this, index, this.OnSelect, selectOnHover);

            });
        }

    }

}
