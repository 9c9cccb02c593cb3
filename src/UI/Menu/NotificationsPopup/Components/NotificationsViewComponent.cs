/*
 * Keeps an ordered list of notifications and rebuilds every list cell from it on each change.
 * SetData copies and reverses an incoming list, and AddItem puts new entries at the front. Entries
 * are removed on a timer, through RemoveItem, or from a cell's accept and decline callbacks. Those
 * callbacks call NotificationsManager while a shared loader component is shown, then drop the item
 * locally and in the manager, and rebuild the list if it is still visible. GetRowHeight sizes each
 * row from the measured subject and body text.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using System.Collections.Generic;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Notifications;
using System.Collections;
using System.Linq;

namespace BRINOLIO.UI.Menu.NotificationsPopup.Components {
    public class NotificationsViewComponent : ListComponent {
        /// <summary>
        /// Loader shown while an accept or decline request runs; UpdateData hides it at the start
        /// of every rebuild.
        /// </summary>
        public WindowComponent acceptLoader;

        [Header("Notifications View Component")]
        public float contentWidth = 450f;
        public float contentWidthFull = 475f;
        /// <summary>
        /// Fixed height added to every row on top of the measured subject and body heights.
        /// </summary>
        public float heightPadding = 60f;

        public bool autoRead = true;

        /// <summary>
        /// Display order, with index 0 at the top; cells are filled from this list by index.
        /// </summary>
        List<INotification> items = new List<INotification>();

        public NotificationsCellComponent GetFirst() {
            return this.GetItem<NotificationsCellComponent>(0);
        }

        public void SetError() {
            this.Hide();
        }

        public void SetData(List<INotification> items) {
            // ToList makes a new list, so the caller's list is not reversed in place. Example: [a,
            // b, c] is stored as [c, b, a].
            this.items = items.ToList();
            this.items.Reverse();
            this.UpdateData();
        }

        public void AddItem(INotification notification) {
            AddItem(notification, -1f);
        }

        /// <summary>
        /// A negative timeout, as passed by the one-argument overload, means the item stays until
        /// it is removed some other way.
        /// </summary>
        public void AddItem(INotification notification, float timeout) {
            if (this.items == null) this.items = new List<INotification>();
            // Inserting at 0 keeps the newest item first: with [c, b, a], adding d gives [d, c, b,
            // a].
            this.items.Insert(0, notification);
            this.UpdateData();

            if (timeout >= 0f) {
                int index = this.items.Count-1;
                StartCoroutine(this.RemoveByTime(index, notification, timeout));
            }
        }

        public void RemoveItem(INotification notification) {
            this.items.Remove(notification);
            this.UpdateData();
        }

        /// <summary>
        /// Removal is by reference, so the item is still found after other entries shift. If it is
        /// already gone, the list is rebuilt unchanged.
        /// </summary>
        IEnumerator RemoveByTime(int index, INotification notification, float timeout) {
            yield return new WaitForSeconds(timeout);
            this.RemoveItem(notification);
        }

        /// <summary>
        /// Example: a subject measured at 20 and a body measured at 40 give 20 + 40 + 60 = 120 with
        /// the default padding.
        /// </summary>
        public override float GetRowHeight(int row) {
            var obj = this.source as NotificationsCellComponent;
            // Items are read as INotificationText; the popup screen loads this list with a filter
            // that keeps only that type.
            var notification = this.items[row] as INotificationText;
            var width = (notification is INotificationAcceptable) ? this.contentWidth : this.contentWidthFull;
            return obj.subject.GetContentHeight(notification.GetSubject(), new Vector2(width, 0f)) +
                    obj.body.GetContentHeight(notification.GetBody(), new Vector2(width, 0f)) +
                    this.heightPadding;
        }

        public void UpdateData() {
            if (this.items == null) return;
            // This one appearance value is reused by every show and hide of the loader in this
            // rebuild, including the ones in the cell callbacks.
            var loaderAppearance = AppearanceParameters.Default().ReplaceManual(true);
            this.acceptLoader.Hide(loaderAppearance);
            this.SetItems<NotificationsCellComponent>(this.items.Count, (element, index) => {
                // Indexes outside the current list leave the cell untouched.
                if (index < 0 || index > this.items.Count-1) return;
                element.SetTransformAs();
                element.Show();
                var notification = this.items[index];
                // Both actions are declared before either is assigned, because onAccept falls back
                // to onNoEvent. onNoEvent is assigned later in this lambda, before the cell can
                // invoke either.
                System.Action onAccept = null;
                System.Action onNoEvent = null;
                onAccept = () => {
                    // Accept runs first, and the loader and ApplyAccept run only after it
                    // succeeds. A failed Accept only logs and leaves the cell in place.
                    NotificationsManager.Accept(notification as INotificationAcceptable, () => {
                        this.acceptLoader.Show(loaderAppearance);
                        NotificationsManager.ApplyAccept(notification, () => {
                            this.acceptLoader.Hide(loaderAppearance);
                            // The item leaves the local list only after the hide animation ends,
                            // and the list is rebuilt only while the component is visible.
                            element.Hide(() => {
                                this.items.Remove(notification);
                                NotificationsManager.Remove(notification, () => {
                                    if (this.IsVisible() == true) {
                                        this.UpdateData();
                                    }
                                });
                            });
                        }, (resp) => {
                            this.acceptLoader.Hide(loaderAppearance);
                            // If ApplyAccept fails, the cell takes the decline path instead.
                            onNoEvent();
                        }, true);
                    }, () => {
                        Debug.LogError("Accept Failed");
                    });
                };
                onNoEvent = () => {
                    // Shared ending for both decline outcomes and for non-acceptable items.
                    System.Action hideInternal = () => {
                        element.Hide(() => {
                            this.acceptLoader.Hide(loaderAppearance);
                            this.items.Remove(notification);
                            NotificationsManager.Remove(notification, () => {
                                if (this.IsVisible() == true) {
                                    this.UpdateData();
                                }
                            });
                        });
                    };
                    this.acceptLoader.Show(loaderAppearance);
                    // Only acceptable notifications are declined through the manager, and
                    // ApplyDecline runs only after Decline succeeds. A failed Decline still hides
                    // and removes the item.
                    if (notification is INotificationAcceptable) {
                        NotificationsManager.Decline(notification as INotificationAcceptable, () => {
                            NotificationsManager.ApplyDecline(notification, null, null, true);
                            hideInternal();
                        }, () => {
                            Debug.LogError("Decline Failed");
                            hideInternal();
                        });
                    } else {
                        hideInternal();
                    }
                };
                element.SetInfo(notification, this.autoRead, onAccept, onNoEvent);
            });
            // Ends the loading state the popup screen opens with BeginLoad before it requests the
            // list.
            this.EndLoad();
        }

    }
}
