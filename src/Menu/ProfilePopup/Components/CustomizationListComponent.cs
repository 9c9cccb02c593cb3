/*
 * Shows a row of customization choices in which the selected cell is disabled. SetInfo stores the
 * ids, the selection and the callbacks; Redraw builds one cell per id. A click moves the disabled
 * state to the clicked cell and reports the new id through onChange. The optional add button opens
 * the avatars shop.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.BundlesManager;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Managers;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class CustomizationListComponent : ListComponent {

        public ButtonComponent addButton;

        private int[] sourceData;
        private int selectedId;
        private System.Action<CustomizationItemComponent, int> onItemDraw;
        private System.Action<int> onChange;

        private CustomizationItemComponent prevItem;

        public override void OnInit() {
            
            base.OnInit();

            if (this.addButton != null) {

                this.addButton.SetCallback(() => {

                    WindowSystem.Show<UI.Other.AvatarsShop.AvatarsShopScreen>();

                });

            }

        }

        public void SetInfo(int[] sourceData, int selectedId, System.Action<CustomizationItemComponent, int> onItemDraw, System.Action<int> onChange) {

            this.onItemDraw = onItemDraw;
            this.onChange = onChange;

            this.sourceData = sourceData;
            this.selectedId = selectedId;

        }

        public void Redraw() {

            // Requires SetInfo first; otherwise sourceData is null and reading Length throws.
            this.SetItems<CustomizationItemComponent>(this.sourceData.Length, (item, index) => {

                var itemId = this.sourceData[index];
                // The sibling index follows the array index, so cells appear in sourceData order.
                item.transform.SetSiblingIndex(index);
                this.onItemDraw(item, itemId);

                item.SetCallback(() => {

                    this.OnSelect(item, itemId);

                });
                
                var isSelected = this.selectedId == itemId;
                // The selected cell is drawn disabled and remembered, so the next selection can
                // re-enable it.
                item.SetEnabledState(!isSelected);

                if (isSelected == true) {

                    this.prevItem = item;

                }

            });

        }

        private void OnSelect(CustomizationItemComponent currentItem, int newId) {
            
            // Re-selecting the current id does nothing; otherwise onChange runs before the
            // previous cell is re-enabled and the clicked one disabled.
            if (this.selectedId != newId) {
            
                this.selectedId = newId;
                this.onChange(newId);
                
                if (this.prevItem != null) {

                    this.prevItem.SetEnabled();

                }

                this.prevItem = currentItem;
                currentItem.SetDisabled();

            }

        }

    }

}
