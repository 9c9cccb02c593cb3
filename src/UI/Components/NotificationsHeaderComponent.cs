using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Components
{
    /// <summary>
    /// Header of the notifications popup: the title of the open tab and one button per tab. The
    /// button indexes are the popup's tab values less one: 0 notifications, 1 friends, 2 tasks; any
    /// other index names no button.
    /// </summary>
    public class NotificationsHeaderComponent : WindowComponent
    {
        public TextComponent title;
        public ButtonComponent notificationsButton;
        public ButtonComponent friendsButton;
        public ButtonComponent tasksButton;

        public void SetCallbacks(Action onNotifications, Action onFriends, Action onTasks)
        {
            this.notificationsButton.SetCallback(onNotifications);
            this.friendsButton.SetCallback(onFriends);
            this.tasksButton.SetCallback(onTasks);
        }

        public void SetText(LocalizationKey text)
        {
            this.title.SetText(text);
        }

        /// <summary>
        /// Enables or disables the button at index; the button of the open tab is the disabled
        /// one.
        /// </summary>
        public void SetState(int index, bool state)
        {
            var button = this.GetButton(index);
            if (button == null) return;

            button.SetEnabledState(state);
        }

        private ButtonComponent GetButton(int index)
        {
            switch (index)
            {
                case 0: return this.notificationsButton;
                case 1: return this.friendsButton;
                case 2: return this.tasksButton;
            }

            return null;
        }
    }
}
