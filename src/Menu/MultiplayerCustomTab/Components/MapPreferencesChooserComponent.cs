/*
 * A row of option buttons that works as single- or multi-select, tints the chosen buttons and
 * reports each click to a callback. Init must run before any selection, because it stores the
 * callback and captures each button's original disabled color, which ResetColor restores. In
 * single mode the chosen button is disabled; in multi mode clicks toggle membership in a list.
 * With colorByPlayer set, selected buttons take the UI color of the local player's race, refreshed
 * on show, on window open and on race events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    using Database.Managers;
    using Managers;
    using Managers.SocialPlatforms;
    using UI.Components.Common;

    public class MapPreferencesChooserComponent : WindowComponent
    {
        public ButtonComponent[] buttons;
        
        public bool colorByPlayer = false;
        public bool allowMultiselect = false;
        [ReadOnly("allowMultiselect", false, false, false)]
        public bool canDeselectAll = false;

        private Action<int> onSelect;
        private Color[] startColors;
        
        /// <summary>
        /// Current choice in single mode; -1 means nothing is selected yet.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Current choices in multi mode; IsSelected reads this list instead of selectedIndex when
        /// multiselect is on.
        /// </summary>
        private List<int> selected = new List<int>();

        public void Init(Action<int> onSelect)
        {
            this.onSelect = onSelect;
            this.startColors = new Color[this.buttons.Length];
            for (int i = 0; i < this.buttons.Length; ++i)
            {
                this.buttons[i].SetCallback(this.OnClick);
                // The disabled-state color is the one tinted for a selection, so it is saved here
                // as each button's baseline.
                this.startColors[i] = this.buttons[i].GetStateColor(ColorState.Disabled);
                // Each button starts unselected, with alpha 0.
                this.ResetColor(i);
            }
        }

        public ButtonComponent GetFirst()
        {
            return this.buttons.First();
        }
        
        /// <summary>
        /// In multi mode, clearing the list first makes each Select add its button rather than
        /// toggle it off. In single mode the loop leaves only the last button selected.
        /// </summary>
        public void SelectAll()
        {
            this.selected.Clear();
            for (int i = 0; i < this.buttons.Length; ++i)
            {
                this.Select(i);
            }
        }

        public void Select(int index)
        {
            // A negative index, such as -1 from IndexOf on an unknown button, does nothing and
            // fires no callback.
            if (index < 0) return;
                
            var dirty = false;
            var prev = -1;
            var next = index;
            // Clicking a selected button in multi mode deselects it (prev = index, next = -1). If
            // it is the last one and canDeselectAll is false, the call returns without firing the
            // callback. Clicking an unselected button leaves dirty false, and the button is added
            // below.
            if (this.allowMultiselect == true)
            {
                if (this.selected.Contains(index) == true)
                {
                    if (this.canDeselectAll == false && this.selected.Count == 1) return;
                    
                    this.selected.Remove(index);
                    dirty = true;
                    prev = index;
                    next = -1;
                }
            }
            else
            {
                // Single mode: any previous selection is re-enabled and reset. Choosing the same
                // index again resets it and then selects it again.
                dirty = this.selectedIndex >= 0;
                prev = this.selectedIndex;
            }

            if (dirty == true)
            {
                this.buttons[prev].SetEnabled();
                this.ResetColor(prev);
            }

            if (next >= 0)
            {
                this.ChangeColor(next);
                if (this.allowMultiselect == false)
                {
                    this.buttons[next].SetDisabled();
                }
                else
                {
                    this.selected.Add(next);
                }
                // In multi mode selectedIndex records the last added button, but IsSelected reads
                // the list there.
                this.selectedIndex = next;
            }
            
            // The callback gets the clicked index even when the click was a deselection.
            this.onSelect?.Invoke(index);
        }

        public bool IsSelected(int index)
        {
            if (this.allowMultiselect == true)
            {
                return this.selected.Contains(index) == true;
            }
            return this.selectedIndex == index;
        }

        public T GetButton<T>(int index)
            where T : ButtonComponent
        {
            return this.buttons[index] as T;
        }

        public void SetButtonState(int index, bool state)
        {
            this.buttons[index].SetEnabledState(state);
        }

        /// <summary>
        /// Maps the clicked button back to its array position; a button not in the array gives -1,
        /// which Select ignores.
        /// </summary>
        void OnClick(ButtonComponent button)
        {
            var index = Array.IndexOf(this.buttons, button);
            this.Select(index);
        }

        /// <summary>
        /// Alpha 0 hides the tint; the saved disabled color is put back only when colorByPlayer is
        /// on.
        /// </summary>
        void ResetColor(int index)
        {
            this.buttons[index].SetAlpha(0f);
            if (this.colorByPlayer == true)
            {
                this.buttons[index].SetStateColor(ColorState.Disabled, this.startColors[index]);
            }
        }

        /// <summary>
        /// Alpha 1 shows the tint; with colorByPlayer, the disabled color becomes the race UI color
        /// of local player one.
        /// </summary>
        void ChangeColor(int index)
        {
            this.buttons[index].SetAlpha(1f);
            if (this.colorByPlayer == true && index >= 0)
            {
                this.buttons[index].SetStateColor(ColorState.Disabled, SocialUtils.GetActive().GetLocalProfile(PlayerIndex.One).GetHeroInfo().race.GetUIColor());
            }
        }

        public override void OnShowBegin()
        {
            this.ApplyCurrentRace();
            
            base.OnShowBegin();
        }

        public override void OnWindowOpen()
        {
            base.OnWindowOpen();
            
            this.ApplyCurrentRace();
        }
        
        /// <summary>
        /// Only events carrying IRaceInfo recolor the selection; other events go only to the base.
        /// </summary>
        public override void OnManualEvent<T>(T data)
        {
            base.OnManualEvent(data);

            if (data is IRaceInfo)
            {
                this.OnRaceChanged(data as IRaceInfo);
            }
        }

        public void ApplyCurrentRace()
        {
            this.OnRaceChanged(SocialUtils.GetActive().GetLocalProfile(PlayerIndex.One).GetHeroInfo().race);
        }
        
        /// <summary>
        /// Recolors just the selected buttons; unselected ones keep alpha 0 and their saved color.
        /// </summary>
        public virtual void OnRaceChanged(IRaceInfo info)
        {
            if (this.allowMultiselect == true)
            {
                for (int i = 0; i < this.selected.Count; ++i)
                {
                    this.ChangeColor(this.selected[i]);
                }
            }
            else if (this.selectedIndex >= 0)
            {
                this.ChangeColor(this.selectedIndex);
            }
        }
    }
}
