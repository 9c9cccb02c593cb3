/*
 * Lets the player pick one map from a list and reports the choice through a callback.
 * OnParametersPass must run before the screen is shown, because OnShowBegin hands the stored maps
 * and callback to SetInfo. OnInit must also have run, so that the list and back button exist.
 * SetInfo fills the list with one button per map, labelled with the title and preview of the map
 * that MapsManager loads for that id, and pressing a button passes that map's id to the callback.
 */
using System;
using UI = UnityEngine.UI;
using UI_W = UnityEngine.UI.Windows;
using UI_WP = UnityEngine.UI.Windows.Plugins;
using UI_WT = UnityEngine.UI.Windows.Types;
using UI_WC = UnityEngine.UI.Windows.Components;
using UI_WE = UnityEngine.UI.Windows.Extensions;
using UI_A = UnityEngine.Animations;
using UnityEngine;

namespace BRINOLIO.UI.Mobile.Multiplayer.MapsChooser
{
    using BRINOLIO.Database;
    using BRINOLIO.Database.Managers;
    using BRINOLIO.Managers;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.UI.Mobile.Multiplayer;

    public class MapsChooserScreen : MapsChooserScreenBase
    {

        // Attributes
        private UnityEngine.UI.Windows.Components.ButtonComponent backButton;
        private UnityEngine.UI.Windows.Components.ListComponent list;

        private BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters.Map[] maps;
        private System.Action<int> callback;

        public void OnParametersPass(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback)
        {
            this.maps = maps;
            this.callback = callback;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.backButton);
            // The back button defers to the container's shared back-button behaviour instead of
            // closing the screen itself.
            this.backButton.SetCallback(() => events.backButtonBehaviour.Call());
            this.GetLayoutComponent(out this.list);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // The list is rebuilt on every show from the stored parameters; maps must not be null
            // because SetInfo reads its Length.
            this.SetInfo(this.maps, this.callback);
        }

        public void SetInfo(BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters.Map[] maps, System.Action<int> callback)
        {
            // BeginLoad here is balanced by the EndLoad in the completion callback passed to
            // SetItemsAsync.
            this.list.BeginLoad();
            this.list.SetItemsAsync<UnityEngine.UI.Windows.Components.ButtonComponent>(maps.Length,
                () => {
                    this.list.EndLoad();
                },
                (UnityEngine.UI.Windows.Components.ButtonComponent item, int index) => {
                    // Each item loads its map by id when the item is created, so a list of three
                    // maps makes three LoadMap calls.
                    var mapInfo = BRINOLIO.Managers.MapsManager.instance.LoadMap(maps[index].id);
                    var map = mapInfo;
                    item.SetText(map.title);
                    item.SetImage(map.preferences.preview);
                    item.SetCallback(() =>
                    {
                        // The index is the item's own lambda parameter, so each button reports the
                        // id of its own map; the screen does not hide itself here and leaves that
                        // to the callback.
                        callback.Invoke(maps[index].id);
                    });
                });
        }
        
    }
}
