/*
 * Shows incoming notifications in a toggleable view with a count button, and listens to the
 * notifications manager from show begin to hide end. On show it subscribes to new, count-changed
 * and removed events, then replays the notifications already marked new through the same handler
 * as live ones. That handler routes each notification by type: profile-merge requests open a
 * two-button request popup, warning-priority text goes into the view, and console actions run as
 * commands. Visible changes end in UpdateConsoleKeys, which refreshes the count button and rebinds
 * console-key selection to the first view cell.
 */
namespace BRINOLIO.UI.Menu.NotificationsReceiver
{
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.Console;
    using BRINOLIO.Managers.Notifications;
    using BRINOLIO.UI.Menu.NotificationsPopup.Components;
    using BRINOLIO.UI.Menu.TopMenu.Components;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Modules;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class NotificationsReceiverScreen : NotificationsReceiverScreenBase
    {
        private NotificationsViewComponent view;
        private NotificationsButtonComponent button;
        /// <summary>
        /// Passed with each warning text notification to the view's AddItem; default 5.
        /// </summary>
        public float timeout = 5f;

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent<NotificationsViewComponent>(out this.view, LayoutTag.DEFAULT);
            this.GetLayoutComponent<NotificationsButtonComponent>(out this.button, LayoutTag.DEFAULT);

            // The button is optional, but the view is used later without a null check, so the
            // layout must provide it.
            if (this.button != null)
            {
                this.button.SetCallback(this.OnNotificationsButtonClick);
            }
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            NotificationsManager.SubscribeForIncoming(this.OnNewNotification, this.OnCountChanged, this.OnRemoveNotification);
            // Notifications passing IsNew are fed through OnNewNotification, so they are routed
            // exactly like live arrivals.
            NotificationsManager.GetList((list) => {

                for (int i = 0; i < list.Count; ++i)
                {
                    this.OnNewNotification(list[i]);
                }

            }, (x) => x.IsNew(), null);
        }

        public override void OnHideEnd()
        {
            base.OnHideEnd();

            // Passes the same three handlers as OnShowBegin; delegates built from the same method
            // on the same instance compare equal, so these subscriptions are the ones removed.
            NotificationsManager.UnsubscribeForIncoming(this.OnNewNotification, this.OnCountChanged, this.OnRemoveNotification);
        }

        /// <summary>
        /// Closing any notification toggles the view just as the button does.
        /// </summary>
        private void OnCloseNotification(INotification notification)
        {
            this.OnNotificationsButtonClick();
        }

        private void OnNotificationsButtonClick()
        {
            // A visible view hides and a hidden one shows; UpdateConsoleKeys then refreshes the
            // counts and key selection.
            this.view.ShowHide(!this.view.IsVisibleSelf());
            this.UpdateConsoleKeys();
        }

        private void OnRemoveNotification(INotification notification)
        {
            this.view.RemoveItem(notification);
        }

        private void OnCountChanged()
        {
            // Only the current count is used: the button shows it and hides at zero, and a count
            // of zero or less also hides the view, so a current of 0 hides both.
            NotificationsManager.GetCounts((current, unread) => {

                if (this.button != null)
                {
                    this.button.SetCount(current);
                    this.button.ShowHide(current > 0);
                }

                if (current <= 0)
                {
                    this.view.Hide();
                }

            }, null, null);
        }

        private void OnNewNotification(INotification notification)
        {
            Debug.Log(string.Format("OnNewNotification: {0} << {1} :: {2}", notification.GetId(), notification.GetPriority(), notification is INotificationText));

            // Profile-merge requests bypass the view: the user answers in a request popup, and the
            // early return skips the close callback and the console-key update.
            if (notification is BRINOLIO.Managers.Notifications.INotificationProfileMerge)
            {
                var notProfileMerge = notification as BRINOLIO.Managers.Notifications.NotificationProfileMerge;
                WindowSystem.Show<UI.Mobile.RequestPopup.RequestPopupScreen>((x) => {
                    
                    x.OnParametersPass(UI.Mobile.RequestPopup.RequestPopupScreen.Buttons.Button1 | UI.Mobile.RequestPopup.RequestPopupScreen.Buttons.Button2,
                        new LocalizationKey(notProfileMerge.subject),
                        new LocalizationKey(notProfileMerge.GetBody()),
                       new LocalizationKey("MobileUI|PvPWarning|ButtonNo"),
                       new LocalizationKey("MobileUI|PvPWarning|ButtonOk"),
                       (result) => {

                            // Button2 accepts and any other result declines. In both paths the
                            // notification is removed, and the Apply call runs only after Accept
                            // or Decline succeeds; failures are only logged.
                            if (result == UI.Mobile.RequestPopup.RequestPopupScreen.Buttons.Button2)
                            {
                                NotificationsManager.Accept(notification as BRINOLIO.Managers.Notifications.INotificationAcceptable, () => {

                                    NotificationsManager.Remove(notification, () => { }, null);

                                    NotificationsManager.ApplyAccept(notProfileMerge, () => {

                                        Debug.Log("Accepted");

                                    }, (res) => {

                                        Debug.Log(string.Format("Accepted error: {0}, {1}", res.error.code, res.error.text));

                                    }, true);

                                }, () => {

                                    Debug.LogError("Accept Failed");

                                });
                            } else
                            {
                                NotificationsManager.Decline(notification as BRINOLIO.Managers.Notifications.INotificationAcceptable, () => {

                                    NotificationsManager.Remove(notification, () => { }, null);

                                    NotificationsManager.ApplyDecline(notProfileMerge, () => {

                                        Debug.Log("Declined");

                                    }, (res) => {

                                        Debug.Log(string.Format("Declined error: {0}, {1}", res.error.code, res.error.text));

                                    }, true);

                                }, () => {

                                    Debug.LogError("Decline Failed");

                                });
                            }

                        });
                });
                return;
            }

            // Set before routing so a notification shown in the view reports its closing through
            // OnCloseNotification.
            notification.SetOnCloseCallback(this.OnCloseNotification);

            // Text of other priorities, and types matching neither branch, are not shown but still
            // reach UpdateConsoleKeys.
            if (notification is INotificationText && notification.GetPriority() == NotificationPriority.Warning)
            {
                this.view.AddItem(notification, this.timeout);
            } else if (notification is INotificationConsoleAction)
            {
                ConsoleManager.instance.OnCommand((notification as INotificationConsoleAction).GetAction());
            }

            this.UpdateConsoleKeys();
        }

        /// <summary>
        /// Refreshes the count button first. If a ConsoleKeys module exists, it sets an input
        /// handler that selects the first view cell's yes button on both axes and an empty no-input
        /// handler, then applies them with ChangeInput.
        /// </summary>
        private void UpdateConsoleKeys()
        {
            this.OnCountChanged();
            
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                consoleKeys.RegisterInput(() => {

                    var firstCell = this.view.GetFirst();
                    // An empty view leaves no selector.
                    if (firstCell != null)
                    {
                        consoleKeys.AddSelector(firstCell.yesButtonLinker.Get<UnityEngine.UI.Windows.Components.ButtonComponent>(), ConsoleKeys.Axis.Both);
                    }

                });

                consoleKeys.RegisterNoInput(() => {

                });

                consoleKeys.ChangeInput();
            }
        }

    }
}
