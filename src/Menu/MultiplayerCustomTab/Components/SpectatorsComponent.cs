/*
 * Shows the spectator count and, from the add button, opens the friends tab of the notifications
 * popup if it is already open. The chosen profile and custom user id go to the callback last
 * passed to SetInfo.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu.NotificationsPopup;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using System;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    using ME;

    public class SpectatorsComponent : WindowComponent
    {
        public TextComponent currentCount;
        public ButtonComponent addButton;

        private Action<IProfile, string> onAdd;

        public override void OnInit()
        {
            base.OnInit();

            this.addButton.SetCallback(this.OnAdd);
        }

        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            // Once the component is deinitialised, the callback is dropped, so a later friend
            // choice does nothing.
            this.onAdd = null;
        }

        public void SetInfo(int count, Action<IProfile, string> onAdd)
        {
            this.onAdd = onAdd;

            this.currentCount.SetValue(count);
        }

        private void OnAdd()
        {
            var popup = WindowSystem.FindOpened<NotificationsPopupScreen>();
            if (popup != null)
            {
                popup.ShowWithParameters(NotificationsPopupScreen.TabView.Friends, true, (IProfile friendInfo, string customUserId) => {

                    Debug.Log("onFriendSelect");
                    // The popup closes after a choice even when no callback is set.
                    if (this.onAdd != null) this.onAdd(friendInfo, customUserId);
                    popup.HidePanel();

                });
            }
        }

    }
}
