/*
 * Formats one chat message as rich text for a cell and measures it. SetInfo draws the text, and
 * GetHeight measures the same string at a given size, so row heights match what is drawn.
 */
using BRINOLIO.ServerApi.Chat;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.Chat.Components {
    using BRINOLIO.Gameplay;
    using BRINOLIO.Managers;

    public class ChatCellComponent : WindowComponent {

        [Header("Chat Cell Component")]
        public TextComponent text;

        public void SetInfo(ChatMsg msg) {
            
            this.text.SetText(this.GetText(msg));
            
        }

        public float GetHeight(ChatMsg msg, Vector2 size) {

            return this.text.GetContentHeight(this.GetText(msg), size);
            
        }

        private string GetText(ChatMsg msg) {

            // Own common messages are green, other common ones light grey, admin messages red and
            // system messages cyan. Any other type keeps the grey default.
            var color = "#ccc";
            var result = string.Empty;
            
            var type = (ChatMessageType)msg.messageType;
            switch (type) {
                case ChatMessageType.Common:
                    if (msg.senderId == SocialUtils.GetActive().GetLocalProfile().serverUserId) color = "#0f0"; else color = "#ccc";
                    break;
                case ChatMessageType.Admin:
                    color = "#f00";
                    break;
                case ChatMessageType.System:
                    color = "cyan";
                    break;
            }

            // System messages show only their colored text. All others show the time in grey, then
            // the sender plus a colon in the chosen color, then the plain message; an own message
            // "hi" from sender P ends with "P:" in #0f0 followed by "hi".
            if (type == ChatMessageType.System) {
                result = string.Format("<color={0}>{1}</color>", color, msg.msg);
            } else {
                
                result = string.Format("<color=grey>{3}</color> <color={0}>{1}:</color> {2}", color, msg.sender, msg.msg, this.GetTime(msg));
                
            }

            return result;

        }
        
        public string GetTime(ChatMsg msg) {
            
            // msg.ts goes through TimeManager's Java-timestamp conversion before it is formatted
            // as text.
            return TimeManager.DateTimeToText(TimeManager.JavaTimeStampToDateTime(msg.ts));
            
        }

    }

}
