/*
 * Slot picker that shows each configured slot with either its current item or an empty-slot view.
 * It reports the chosen slot id, together with the item being placed, through a single callback.
 * SetInfo reloads every slot view each time. When no callback is given, the slots are shown but
 * disabled.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.Components;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Profile.Things.Components
{
    public class ThingsSlotsComponent : WindowComponent
    {
        /// <summary>
        /// Ties a slot id to the linker that displays that slot.
        /// </summary>
        [Serializable]
        public class Slot
        {
            public int id;
            public LinkerComponent linker;
        }

        public ButtonComponent closeButton;
        public Slot[] slots;
        public ResourceAuto emptySlotSource;

        // Actions
        private Action<int, ProfileThings.ProfileThing> callback;

        public void SetInfo(ProfileThings things,
                            ProfileThings.ProfileThing selectedThing,
                            Action<int, ProfileThings.ProfileThing> callback)
        {
            this.callback = callback;

            // The close button is optional; when present it only hides the picker.
            if (this.closeButton != null)
            {
                this.closeButton.SetCallback(() =>
                {
                    this.Hide();
                });
            }
            
            for (int i = 0; i < this.slots.Length; ++i)
            {
                ButtonComponent slotElement = null;
                bool isEmptySlot = true;
                
                Slot slot = this.slots[i];
                int slotId = slot.id;
                // A slot counts as occupied only if it has slot info and that info's item id
                // resolves to an item. Otherwise it falls back to the empty view.
                ProfileThings.ProfileThingSlot slotInfo = things.GetSlotById(slotId);
                if (slotInfo != null)
                {
                    ProfileThings.ProfileThing thing = things.GetById(slotInfo.thingId);
                    if (thing != null)
                    {
                        // The linker is unloaded first so the new prefab replaces whatever the
                        // slot showed before.
                        slot.linker.Unload();
                        slot.linker.prefabResource = thing.info.view;
                        ThingItemComponent thingItem = slot.linker.Get<ThingItemComponent>();
                        thingItem.SetInfo(things, thing, (ProfileThings.ProfileThing _) =>
                        {
                            // Choosing an occupied slot reports the item being placed, not the
                            // item already in that slot.
                            this.OnSlotChoose(slotInfo.id, selectedThing);
                        }, this.callback != null);
                        slotElement = thingItem;
                        isEmptySlot = false;
                    }
                }

                if (isEmptySlot == true)
                {
                    slot.linker.Unload();
                    slot.linker.prefabResource = emptySlotSource;
                    // The empty-slot prefab is expected to be a button, since its callback is
                    // attached directly.
                    slotElement = slot.linker.Get<ButtonComponent>();
                    slotElement.SetCallback(() =>
                    {
                        this.OnSlotChoose(slotId, selectedThing);
                    });
                }

                // Every slot, occupied or empty, is enabled exactly when a callback is present.
                slotElement.SetEnabledState(this.callback != null);
            }
        }

        /// <summary>
        /// The callback is checked here too, because slot views may still call this after SetInfo
        /// ran with a null callback.
        /// </summary>
        private void OnSlotChoose(int slotId, ProfileThings.ProfileThing thing)
        {
            if (this.callback != null) this.callback(slotId, thing);
        }

    }
}
