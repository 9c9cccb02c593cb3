/*
 * Toggle group with a single grid show/hide item; when it changes, it reports the item's index in
 * the group and the new state to the callback given to Init.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.EditorTools.Components {
    using BRINOLIO.Gameplay;

    public class FlagsComponent : ToggleComponent {
        private Action<int, bool> callback;

        public FlagsComponent() : base() {
        }

        public void Init(Battle battle, Action<int, bool> callback) {
            this.callback = callback;
            var item = this.AddItem<ToggleItemComponent>(true);
            item.SetText("Show/Hide Grid");
            item.SetCallback(this.OnChange);
        }

        private void OnChange(ToggleItemComponent button, bool state) {
            // The only item that Init adds sits at index 0.
            var idx = this.GetIndexOf(button);
            if (this.callback != null) {
                this.callback(idx, state);
            }
        }

    }

}
