/*
 * Builds a fixed list of six editor category buttons and reports the clicked one, by its index,
 * through the callback given to Init.
 */
using BRINOLIO.UI.EditorTools.Components;
using UnityEngine.UI.Windows.Components;
using Windows = UnityEngine.UI.Windows;

namespace BRINOLIO.UI.EditorTools.Components
{
    using System;
    using BRINOLIO.Gameplay;

    public class CategoriesComponent : ListComponent
    {
        private Action<int> callback;

        public void Init(Battle battle, Action<int> callback)
        {
            this.callback = callback;
            // Labels are chosen by index, so the callback receives 0 for Preferences through 5 for
            // Autoskills.
            this.SetItems<ButtonComponent>(6, (button, index) =>
            {
                if (index == 0)
                {
                    button.SetText ("Preferences");
                }
                else if (index == 1)
                {
                    button.SetText ("Villages");
                }
                else if (index == 2)
                {
                    button.SetText ("Routes");
                }
                else if (index == 3)
                {
                    button.SetText ("Zones");
                }
                else if (index == 4)
                {
                    button.SetText ("Destructible objects");
                }
                else if (index == 5)
                {
                    button.SetText ("Autoskills");
                }

                // Every button shares one handler, which tells them apart by their position in the
                // list.
                button.SetCallback(OnClick);
            });
        }

        /// <summary>
        /// Sends the clicked button's list position; if no callback was supplied, nothing happens.
        /// </summary>
        private void OnClick(ButtonComponent button)
        {
            var index = this.GetIndexOf(button);
            if (this.callback != null)
            {
                this.callback(index);
            }
        }
    }
}
