/*
 * Lists profile things as LinkerComponent cells. Each cell loads its thing's own view prefab and
 * is set up as a ThingItemComponent. One pressed cell is tracked: a click disables the clicked
 * cell, re-enables the previous one and forwards the thing to onSelect. UpdateInfo refreshes slot
 * markers on the existing cells without rebuilding them.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ProfilePopup.Components
{
	public class ThingsListComponent : ListComponent
	{
		/// <summary>
		/// A negative value lists every item; otherwise at most this many cells are built.
		/// </summary>
		public int maxCount = -1;
		
		/// <summary>
		/// The single cell currently disabled as the selection.
		/// </summary>
		private ButtonComponent prevSelected;

		public virtual void UpdateInfo(ProfileThings things)
		{
			var items = this.GetItems<LinkerComponent>();
			for (int i = 0; i < items.Count; i++)
			{
				// Cell i is refreshed with the thing at index i, so the result is right only while
				// the order and count match the last SetInfo.
				var thing = things.GetByIndex(i);
				var component = items[i];
				var item = component.Get<ThingItemComponent>();
				item.UpdateInfo(things, thing);
			}
		}

		public void SetInfo(ProfileThings things, ProfileThings.ProfileThing selected, Action<ProfileThings.ProfileThing> onSelect)
		{
			BeginLoad();
			
			// Cell count: maxCount -1 with 7 things gives 7, maxCount 4 gives 4, and maxCount 0
			// gives no cells.
			this.SetItemsAsync<LinkerComponent>(this.maxCount < 0 ? things.Count() : Mathf.Min(this.maxCount, things.Count()), () => {
				this.EndLoad();
			},
			(item, index) => {
				
				var thing = things.GetByIndex(index);
				item.SetTransformAs(this.source);
				
				// prefabResource must be set before Get so the linker builds this thing's view.
				item.prefabResource = thing.info.view;
				
				var elem = item.Get<ThingItemComponent>();
				elem.SetInfo(things, thing, (selectedThing) => {

					if (prevSelected != null)
					{
						prevSelected.SetEnabled();
					}
					prevSelected = elem;
					prevSelected.SetDisabled();
					onSelect(selectedThing);

				}, true);

				// Initial state: the cell whose id matches selected is disabled and remembered.
				// With no selection, every cell is enabled.
				if (selected != null)
				{
					if (thing.id == selected.id)
					{
						elem.SetEnabledState(false);
						prevSelected = elem;
					}
					else
					{
						elem.SetEnabledState(true);
					}
				}
				else
				{
					elem.SetEnabled();
				}
				
			}
			);
		}
	}
}
