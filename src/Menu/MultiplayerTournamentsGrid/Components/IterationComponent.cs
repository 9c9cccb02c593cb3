/*
 * One bracket column. It spawns one ItemComponent per match at a depth, then coroutines show the
 * items or draw their connectors one at a time. Each step waits for that item's completion
 * callback before the next starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using BRINOLIO.Managers.Tournaments;

namespace BRINOLIO.Menu.MultiplayerTournamentsGrid.Components
{
    public class IterationComponent : WindowComponent
    {
        public ItemComponent itemSource;

        private List<ItemComponent> items = new List<ItemComponent>();

        public void SetItems(int sideIndex, List<Grid.Item> items, bool left)
        {
            this.items.Clear();
            // Depth n holds 2^n matches: side index 0 gives 1 item and 3 gives 8. The list passed
            // in must hold at least that many.
            var count = 1 << sideIndex;
            for (int i = 0; i < count; ++i)
            {
                var instance = itemSource.Spawn();
                instance.SetParent(this, true, keepScale: true);

                instance.Init(items[i], left);
                this.items.Add(instance);
            }
        }

        public IEnumerator<byte> ShowItems()
        {
            for (int i = 0; i < items.Count; ++i)
            {
                bool shown = false;
                var callback = new System.Action(() =>
                {
                    shown = true;
                });
                this.items[i].Show(callback, instant: true);

                // Polls once per frame until this item's own captured flag is set.
                while (shown == false)
                {
                    yield return 0;
                }
            }
        }

        public IEnumerator<byte> SetConnections()
        {
            for (int i = 0; i < items.Count; ++i)
            {
                bool shown = false;
                var callback = new System.Action(() =>
                {
                    shown = true;
                });
                this.items[i].SetConnections(callback);

                while (shown == false)
                {
                    yield return 0;
                }
            }
        }
    }
}
