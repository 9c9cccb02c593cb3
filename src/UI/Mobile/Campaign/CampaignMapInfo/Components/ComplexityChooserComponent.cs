/*
 * Difficulty chooser built from serialized items. Each item pairs an AIComplexitySupport flag with
 * a button. Init shows only the items whose flag is in the available mask. Select and OnSelect
 * keep the chosen item disabled as the selection marker and re-enable the previous one. The item's
 * array position is the index sent to onSelect, so the array order must match the caller's
 * index-to-difficulty mapping. Init must run before Select.
 */
using BRINOLIO.Database.Map;
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo.Components
{
    public class ComplexityChooserComponent : WindowComponent
    {
        [Serializable]
        public class Item
        {
            public AIComplexitySupport complexity;
            public LinkerComponent linker;
            public Sprite icon;
            public LocalizationKey keyCaption;

            /// <summary>
            /// The button is fetched from the linker only when the item is shown. It stays null for
            /// hidden items, which is why SetEnabled and SetDisabled check for null.
            /// </summary>
            private ButtonComponent button;

            public void Init(int index, Action<int> onSelect, AIComplexitySupport availableComplexity)
            {
                // Bitwise test against the available mask. For example, an item whose flag is
                // absent from the mask gives 0 and is hidden.
                if ((availableComplexity & this.complexity) != 0)
                {
                    this.linker.Show();
                    this.linker.Get(ref this.button);

                    this.button.SetText(this.keyCaption);
                    this.button.SetImage(icon);

                    this.button.SetCallback(() =>
                    {
                        // The lambda captures this item's index, so each button reports its own
                        // position.
                        onSelect(index);
                    });

                    SetEnabled();
                }
                else
                {
                    this.linker.Hide();
                }
            }
            public bool TrySelect(AIComplexitySupport availableComplexity)
            {
                return (availableComplexity & this.complexity) != 0;
            }

            public void SetEnabled()
            {
                if (this.button != null)
                {
                    this.button.SetEnabled();
                }
            }
            public void SetDisabled()
            {
                if (this.button != null)
                {
                    this.button.SetDisabled();
                }
            }

            public ButtonComponent GetButton()
            {
                return this.button;
            }
        }

        public Item[] items;
        private Action<int> onSelect;
        /// <summary>
        /// -1 means nothing is selected yet. Init resets it to -1 for each map.
        /// </summary>
        private int prevSelectedIndex = -1;
        private AIComplexitySupport availableComplexity;

        /// <summary>
        /// Returns null for items that were hidden during Init.
        /// </summary>
        public ButtonComponent GetButton(int index)
        {
            return this.items[index].GetButton();
        }

        public void Init(Action<int> onSelect, AIComplexitySupport availableComplexity)
        {
            this.onSelect = onSelect;
            this.availableComplexity = availableComplexity;

            this.prevSelectedIndex = -1;

            // With no difficulty available, index 0 is still reported to the callback so the
            // caller gets a defined value. Then the chooser is hidden.
            if (availableComplexity == AIComplexitySupport.None)
            {
                this.OnSelect(0);
                
                Hide();
                return;
            }

            for (int i = 0; i < this.items.Length; ++i)
            {
                this.items[i].Init(i, OnSelect, this.availableComplexity);
            }

            Show();
        }
        public void Select(int index)
        {
            if (this.availableComplexity == AIComplexitySupport.None) return;

            // index must be within items, or the array access throws. For example, with saved
            // index 3 and only items 0 and 1 available, the loop picks 0. If nothing is available,
            // index stays -1 and nothing is selected.
            if (!this.items[index].TrySelect(this.availableComplexity))
            {
                index = -1;
                
                for (int i = 0; i < this.items.Length; ++i)
                {
                    if (this.items[i].TrySelect(this.availableComplexity))
                    {
                        index = i;
                        break;
                    }
                }
            }

            if(index >= 0) this.OnSelect(index);
        }
        public void OnSelect(int index)
        {
            // Re-enables the previously chosen button before marking the new one, so at most one
            // item is disabled.
            if (this.prevSelectedIndex >= 0) this.items[this.prevSelectedIndex].SetEnabled();

            this.prevSelectedIndex = index;

            // The chosen item is disabled, so it cannot be pressed again and shows as the current
            // choice.
            this.items[index].SetDisabled();
            
            if (this.onSelect != null) this.onSelect(index);
        }
    }
}
