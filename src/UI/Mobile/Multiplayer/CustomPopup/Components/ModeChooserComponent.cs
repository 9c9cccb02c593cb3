/*
 * Renders a row of win-mode buttons for the room. Only modes the room's map supports are
 * clickable, and the current win mode is marked by disabling its button. SetInfo rebinds each
 * item's click to OnClick. OnClick forwards the item to the registered callback and selects it,
 * but only when the local client hosts the room. The selection is tracked by prevIndex, whose
 * button is re-enabled on the next Select.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.Managers;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using System.Linq;
using Random = UnityEngine.Random;
using BRINOLIO.Gameplay.Modules.Mods;

namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components
{
    public class ModeChooserComponent : WindowComponent
    {
        [System.Serializable]
        public class Item
        {
            public ModType modType;

            public ButtonComponent button;

            public void Reset()
            {
                this.button.RemoveAllCallbacks();
            }

            public void SetCallback(System.Action callback)
            {
                this.button.SetCallback(callback);
            }

            public void SetActive()
            {
                this.button.SetEnabled();
                this.button.SetAlpha(1f);
            }

            public void SetInactive()
            {
                this.button.SetDisabled();
                this.button.SetAlpha(0.1f);
            }

            /// <summary>
            /// Bit test: true when the item's mode shares any flag with the given mask, so a mask
            /// combining several modes validates each of them.
            /// </summary>
            public bool IsValid(ModType modTypes)
            {
                var result = 
                (
                    modTypes & this.modType
              ) != 0;
                return result;
            }
        }

        public Item[] modes;

        private System.Action<Item> callback;

        /// <summary>
        /// -1 means nothing has been selected yet, so the first Select has no button to re-enable.
        /// </summary>
        private int prevIndex = -1;

        public void SetInfo(CustomGameManager.Room room)
        {
            var modType = room.matchingParameters.GetWinMode();
            var mapId = room.matchingParameters.mapId;

            // With no map id, the buttons keep their last state and only the selection is updated.
            if (mapId > 0)
            {
                var map = MapsManager.instance.LoadMap(mapId, complexity: AIComplexity.Any);

                for (int i = 0; i < modes.Length; i++)
                {
                    // Copied per iteration so each click lambda captures its own index.
                    var index = i;

                    var modeItem = modes[i];

                    // Clears earlier callbacks so repeated SetInfo calls do not stack handlers on
                    // the same button.
                    modeItem.Reset();

                    if (modeItem.IsValid(map.preferences.gameMode))
                    {
                        modeItem.SetCallback(() =>
                        {
                            this.OnClick(index);
                        });
                        modeItem.SetActive();
                    }
                    else
                    {
                        modeItem.SetInactive();
                    }
                }

                // When the room's win mode is not supported by the map, Conquest is shown instead.
                // The room itself is not changed here.
                if ((map.preferences.gameMode & modType) == 0)
                {
                    modType = ModType.Conquest;
                }
            }

            this.Select(modType);
        }

        public void SetCallback(System.Action<Item> callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Picks the first item whose mode overlaps winMode; when none does, the selection stays as
        /// it was.
        /// </summary>
        public void Select(ModType winMode)
        {
            for (int i = 0; i < modes.Length; i++)
            {
                var modeItem = modes[i];

                if(modeItem.IsValid(winMode))
                {
                    this.Select(i);
                    break;
                }
            }
        }

        /// <summary>
        /// The chosen button is disabled so it cannot be clicked again. The index is used without a
        /// range check.
        /// </summary>
        public void Select(int index)
        {
            if(prevIndex >= 0 && prevIndex < modes.Length)
            {
                var prevModeItem = modes[prevIndex];
                prevModeItem.button.SetEnabled();
            }

            var modeItem = modes[index];
            modeItem.button.SetDisabled();

            this.prevIndex = index;
        }

        /// <summary>
        /// Clicks from non-hosts are ignored entirely, with no callback and no visual change.
        /// </summary>
        public void OnClick(int index)
        {
            var room = CustomGameManager.GetRoom();
            if (room.IsHost())
            {
                if(this.callback != null)
                {
                    this.callback(modes[index]);
                }

                this.Select(index);
            }
        }
    }
}
