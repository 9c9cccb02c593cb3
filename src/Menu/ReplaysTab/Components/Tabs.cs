using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.ReplaysTab.Components {
    /// <summary>
    /// A row of tab buttons of which one is selected: a click on a tab, or Select, selects it and
    /// reports the tab's button and index. Enabling and disabling tabs is left to the owner.
    /// </summary>
    public class Tabs : WindowComponent {

        public ButtonComponent[] items;

        private Action<ButtonComponent, int> callback;

        public override void OnInit() {
            base.OnInit();

            for (int i = 0; i < this.items.Length; ++i) {
                var index = i;
                this.items[i].SetCallback(() => this.Select(index));
            }
        }

        public ButtonComponent GetItem(int index) {
            return this.items[index];
        }

        public T GetItem<T>(int index) where T : ButtonComponent {
            return this.items[index] as T;
        }

        public void SetCallback(Action<ButtonComponent, int> callback) {
            this.callback = callback;
        }

        public void Select(int index) {

            if (this.callback != null) this.callback(this.items[index], index);

        }

    }
}
