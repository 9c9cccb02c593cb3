/*
 * Serializable entry data drives a grid. GridComponent creates one GridItemComponent per entry,
 * then hands every item's image load to ME.Utilities.CallInSequence, with a final step that
 * force-shows the grid and resets its animation.
 */
using System;
using ME;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.TvOS.Common {
	using UnityEngine.Events;

	[Serializable]
	public class GridItemInfo {

		public ResourceAuto resource;
		public LocalizationKey caption;
		public bool enabled;
		public bool requiredOnline;
		/// <summary>
		/// New entries start in group 1 unless set otherwise.
		/// </summary>
		public int groupId = 1;

	}

	[Serializable]
	public class GridListInfo {

		public GridItemInfo[] items;

	}

	public class GridComponent : ListComponent {

		public void SetInfo(GridListInfo info, Action<GridItemInfo> callback) {
            
			this.SetItems<GridItemComponent>(info.items.Length, (item, index) => {

				item.SetInfo(info.items[index], callback);
				this.GetItem(index, false).DoResetState();

			});

			ME.Utilities.CallInSequence(() => {

				// Skipped when the window is not active and enabled by the time this final step
				// runs.
				if (this.GetWindow().isActiveAndEnabled == true) {

					this.Show(AppearanceParameters.Default().ReplaceForced(true).ReplaceResetAnimation(true));

				}

			}, this.GetItems<LinkerComponent>(), (item, c) => {
				
				item.Get<GridItemComponent>().Load(c);

			}, forceWait: false);
            
		}

	}
}
