/*
 * Fills each configured slot with the view of the thing placed in it, or with an empty-slot
 * button. A click on either goes to one stored callback with a slot id and the preselected thing.
 * Slot buttons are enabled only when a callback was supplied, so passing null gives a read-only
 * display.
 */
using BRINOLIO.Managers.SocialPlatforms;

using System;

using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ProfilePopup.Components.Things {
    public class ThingsSlotsComponent : UnityEngine.UI.Windows.WindowComponent {
        [Serializable]
        public class Slot {
            public int id;
            public LinkerComponent linker;
        }

        public ButtonComponent closeButton;
        public ResourceAuto emptySlotSource;
        public Slot[] slots;

        private Action<int, ProfileThings.ProfileThing> callback;

        public void SetInfo(ProfileThings things, ProfileThings.ProfileThing selectedThing, Action<int, ProfileThings.ProfileThing> callback) {
            this.callback = callback;

            if (this.closeButton != null) this.closeButton.SetCallback(() => this.Hide());

            for (int i = 0; i < this.slots.Length; ++i) {
                var slot = this.slots[i];
                var slotId = slot.id;

                ButtonComponent button = null;
                var isEmpty = true;

                // A slot is shown as filled only when both the slot record and the thing it
                // references are found. A missing slot or an unknown thingId falls through to the
                // empty-slot view.
                var slotInfo = things.GetSlotById(slotId);
                if (slotInfo != null) {

                    var itemInfo = things.GetById(slotInfo.thingId);
                    if (itemInfo != null) {

                        slot.linker.Unload();
                        slot.linker.prefabResource = itemInfo.info.view;

                        var item = slot.linker.Get<ThingItemComponent>();
                        // The click handler passes slotInfo.id rather than the configured slot id.
                        // It forwards selectedThing, not the thing shown in this slot.
                        item.SetInfo(things, itemInfo, _ => this.OnSlotChoose(slotInfo.id, selectedThing), callback != null);

                        button = item;
                        isEmpty = false;

                    }

                }

                if (isEmpty == true) {

                    slot.linker.Unload();
                    slot.linker.prefabResource = this.emptySlotSource;

                    button = slot.linker.Get<ButtonComponent>();
                    button.SetCallback(() => this.OnSlotChoose(slotId, selectedThing));

                }

                // button is set by this point, either to the thing view or to the empty-slot
                // button from the branch above.
                button.SetEnabledState(callback != null);

            }

        }

        private void OnSlotChoose(int slotId, ProfileThings.ProfileThing thing) {

            if (this.callback != null) this.callback.Invoke(slotId, thing);

        }

    }
}
