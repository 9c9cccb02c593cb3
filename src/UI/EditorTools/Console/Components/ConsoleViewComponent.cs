/*
 * List view over the ConsoleScreen's line queue that takes each row's text and height from the
 * screen and scrolls to the newest row after every change.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows;
using Windows = UnityEngine.UI.Windows;

namespace BRINOLIO.UI.EditorTools.Console.Components
{
    public class ConsoleViewComponent : ListViewComponent
    {
        private ConsoleScreen screen;

        /// <summary>
        /// Heights come from the screen, so entries that wrap get taller rows.
        /// </summary>
        public override float GetRowHeight(int row)
        {
            return this.screen.GetQueueLineHeight(row);
        }

        public void SetScreen(ConsoleScreen screen)
        {
            this.screen = screen;
            this.UpdateQueue();
        }

        /// <summary>
        /// Appends one cell and fills it from the screen at the new index; the spawned element is
        /// expected to be a ConsoleCellComponent.
        /// </summary>
        public void Add()
        {
            this.AddItem((element, index) =>
            {
                var reusable = this.screen.IsReusable(index);

                var consoleElement = element as ConsoleCellComponent;
                consoleElement.SetScreen(this.screen);
                consoleElement.SetReusable(reusable);
                consoleElement.SetText(this.screen.GetQueueText(index));
            });
            this.UpdateQueue();
        }

        public void UpdateQueue()
        {
            if (this.screen.GetQueueCount() > 0)
            {
                this.ReloadData();

                // Puts the last row's position minus the viewport height as the scroll offset,
                // keeping the newest line in view. An empty queue skips both the reload and the
                // scroll.
                this.scrollY = this.GetScrollYForRow(this.screen.GetQueueCount() - 1, false) - ((RectTransform) this.transform).rect.height;
            }
        }
    }
}
