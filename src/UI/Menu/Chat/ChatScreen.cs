/*
 * Hosts the chat view. On each show it clears the view and refills it from ChatManager's history.
 * At init it records the layout root's anchored position, which ChatViewComponent.HideBody
 * restores through OnChatPositionReset.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.UI.Menu.Chat {
    using BRINOLIO.Menu.LibraryTab.Components;
    using BRINOLIO.Menu.MainTab.Components;
    using BRINOLIO.Managers;
    using UnityEngine;

    public class ChatScreen : ChatScreenBase {

        private BRINOLIO.UI.Menu.Chat.Components.ChatViewComponent chatComponent;
        private Vector2 rootPosition;

        public override void OnInit() {
            base.OnInit();
            
            // Outside play mode, setup stops here and chatComponent stays null; OnShowBegin checks
            // for that.
            if (Application.isPlaying == false) return;
            
            this.GetLayoutComponent(out this.chatComponent, LayoutTag.None);

            this.rootPosition = this.GetCurrentLayout().GetLayoutInstance().root.rectTransform.anchoredPosition;
        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            if (this.chatComponent != null) {
                
                this.chatComponent.Clear();
                
                this.chatComponent.BeginLoad();
                // History arrives by callback. Loading ends only after every message has been
                // added and the view shown.
                ChatManager.instance.GetHistory(history => {
                    
                    foreach (var msg in history.list) {
                        
                        this.chatComponent.AddMessage(msg);
                        
                    }
                    this.chatComponent.Show(true);
                    
                    this.chatComponent.EndLoad();;
                    
                });
                
            }

            // Sends the local profile's user name to TelegramManager on every show, whether or not
            // a chat view exists.
            TelegramManager.SendStatus(SocialUtils.GetActive().GetLocalProfile().userName);

        }

        public void OnChatPositionReset() {

            this.GetCurrentLayout().GetLayoutInstance().root.rectTransform.anchoredPosition = this.rootPosition;

        }

    }

}
