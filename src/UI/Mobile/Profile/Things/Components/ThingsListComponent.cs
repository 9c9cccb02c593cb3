/*
 * Builds and refreshes the list of profile items as linker cells that each load their item's own
 * view prefab. SetInfo fills the list asynchronously with loading feedback. It keeps one
 * pressed-in entry: the currently selected element is disabled and the previously selected one is
 * re-enabled. UpdateInfo refreshes the badges of cells that already exist, without rebuilding.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.Components;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Profile.Things.Components
{
    public class ThingsListComponent : ListComponent
    {
        public int maxCount = -1;

        /// <summary>
        /// This holds the element currently shown as selected (disabled), so the next selection can
        /// re-enable it.
        /// </summary>
        private ButtonComponent prevSelected;

        public virtual void UpdateInfo(ProfileThings things)
        {
            List<LinkerComponent> items = this.GetItems<LinkerComponent>();

            // Cell i is refreshed with item i. This relies on the list order matching the order
            // SetInfo built.
            for (int i = 0; i < items.Count; ++i)
            {
                ProfileThings.ProfileThing thing = things.GetByIndex(i);
                LinkerComponent item = items[i];
                ThingItemComponent thingItem = item.Get<ThingItemComponent>();
                thingItem.UpdateInfo(things, thing);
            }
        }

        public void SetInfo(ProfileThings things,
                            ProfileThings.ProfileThing selected,
                            Action<ProfileThings.ProfileThing> onSelect)
        {
            this.BeginLoad();

            // A negative maxCount shows every item; otherwise at most maxCount, capped by the
            // item count.
            this.SetItemsAsync<LinkerComponent>(
                maxCount < 0 ? things.Count() : Mathf.Min(maxCount, things.Count()),
                () =>
                {
                    this.EndLoad();
                }, (item, index) =>
                {
                    ProfileThings.ProfileThing thing = things.GetByIndex(index);
                    item.SetTransformAs(source);
                    // Each cell loads the prefab named by its item, so different items can use
                    // different views.
                    item.prefabResource = thing.info.view;
                    ThingItemComponent elem = item.Get<ThingItemComponent>();
                    
                    elem.SetInfo(things, thing, (ProfileThings.ProfileThing selectedThing) =>
                    {
                        // The previous element is re-enabled before the new one is disabled, so
                        // only one entry appears pressed.
                        if (this.prevSelected != null) this.prevSelected.SetEnabled();
                        this.prevSelected = elem;
                        this.prevSelected.SetDisabled();
                        
                        onSelect(selectedThing);
                        
                    }, true);

                    // Items are matched by id. The element for the preselected item starts
                    // disabled and is remembered as prevSelected.
                    if (selected != null)
                    {
                        elem.SetEnabledState(thing.id != selected.id);
                        if (thing.id == selected.id) this.prevSelected = elem;
                    }
                    else
                    {
                        elem.SetEnabled();
                    }
                });
        }
    }
}
