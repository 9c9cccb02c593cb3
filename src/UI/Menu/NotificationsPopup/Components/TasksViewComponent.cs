/*
 * Shows tasks newest first, with row heights measured from each task's title and body, in the same
 * way as the notifications list. SetData copies and reverses the incoming list, and AddItem
 * inserts at the front. Every change rebuilds all cells through UpdateData, which then refreshes
 * the list view.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using System.Collections.Generic;
using BRINOLIO.Database;
using System.Linq;

namespace BRINOLIO.UI.Menu.NotificationsPopup.Components {
    public class TasksViewComponent : ListViewComponent {

        /// <summary>
        /// Null until SetData or AddItem assigns it.
        /// </summary>
        List<TaskInfo> items;

        [Header("Tasks View Component")]
        public float contentWidth = 450f;
        public float contentWidthFull = 475f;
        public float heightPadding = 60f;

        public TasksCellComponent GetFirst() {
            return this.GetItem<TasksCellComponent>(0);
        }

        public void SetError() {
            this.Hide();
        }

        public void SetData(List<TaskInfo> items) {
            this.items = items.ToList();
            this.items.Reverse();
            this.UpdateData();
        }

        public void AddItem(TaskInfo item) {
            if (this.items == null) this.items = new List<TaskInfo>();
            this.items.Insert(0, item);
            this.UpdateData();
        }

        public override float GetRowHeight(int row) {
            var obj = this.source as TasksCellComponent;
            var item = this.items[row];
            // Uses the narrower width only when the task object also implements
            // INotificationAcceptable; otherwise it uses contentWidthFull.
            var width = (item is Managers.Notifications.INotificationAcceptable) ? this.contentWidth : this.contentWidthFull;
            return obj.subject.GetContentHeight(item.GetTitle(), new Vector2(width, 0f)) +
                    obj.body.GetContentHeight(item.GetBody(), new Vector2(width, 0f)) +
                    this.heightPadding;
        }

        public void UpdateData() {
            this.SetItems<TasksCellComponent>(this.items.Count, (element, index) => {
                element.Show(false);
                var notification = this.items[index];
                // Of the three callbacks given to the cell, only the last one acts; the first two
                // do nothing.
                element.SetInfo(notification, () => {

                }, () => {

                }, () => {
                    // The item is dropped only after the hide animation, and the list is then
                    // rebuilt.
                    element.Hide(() => {
                        this.items.Remove(notification);
                        this.UpdateData();
                    });
                });
            });
            // Runs after every rebuild, including the rebuild started from a cell's hide callback.
            this.Refresh(true);
        }
    }
}
