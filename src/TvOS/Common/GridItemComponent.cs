/*
 * A grid button that shows one entry's caption and image and passes that entry to the click
 * callback. It is enabled only when the entry is enabled and either needs no connection or the
 * game is not offline. Otherwise it gets the disabled material. While shown, it rechecks this on
 * every offline-mode change.
 */
using Rewired;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using System;
using BRINOLIO.Menu.TopMenu;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BRINOLIO.TvOS.Common {
	public class GridItemComponent : ButtonComponent {

		/// <summary>
		/// Set by SetInfo and read by Load and UpdateButton, so SetInfo must run before either of
		/// them.
		/// </summary>
		GridItemInfo info;

		public Material disabledMaterial;

		public void SetInfo(GridItemInfo info, Action<GridItemInfo> callback) {

			this.info = info;
            
		    this.SetText(info.caption);
			this.SetCallback(() => callback(this.info));

		    this.UpdateButton();

		}

		public void Load(Action callback) {
			
			// Success and failure both call callback, so a missing image never blocks the caller.
			this.SetImage(this.info.resource, null, () => callback(), () => callback());

		}

		public override void OnShowBegin () {

			base.OnShowBegin();

			OfflineManager.onModeChanged += this.OnOfflineModeChanged;

		}

		public override void OnHideBegin () {

			base.OnHideBegin();

			OfflineManager.onModeChanged -= this.OnOfflineModeChanged;

		}

		void OnOfflineModeChanged(bool offlineMode) {

			UpdateButton();

		}

		public void UpdateButton() {
		    var state = this.info.enabled && (this.info.requiredOnline == false || OfflineManager.IsOfflineMode() == false);
            this.SetEnabledState(state);

            if (state == true) {
                this.SetMaterial(null, false);
            } else {
                this.SetMaterial(this.disabledMaterial, false);
                this.SetStateColor(ColorState.Disabled, Color.white);
            }
        }

	}

}
