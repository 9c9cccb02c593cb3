/*
 * Runs the chat panel: a message list that shows a few rows while collapsed and expands when the
 * input gains focus, plus a members list and a timed invite button. In play mode, OnInit seeds
 * members from ChatManager, registers message and member callbacks and sets the header count;
 * OnDeinit removes those callbacks. Incoming messages go through AddMessage, which appends to
 * items and adds a row that reads back from items. A focus change starts a delayed ShowBody, the
 * hide button collapses the panel through HideBody, and LateUpdate keeps returning focus to the
 * input while this window is current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.ServerApi.Chat;
using BRINOLIO.UI.Menu.Chat;
using UnityEngine.UI.Windows.Plugins.XMLParser.Model;

namespace BRINOLIO.UI.Menu.Chat.Components {

    using UnityEngine.UI;
    using BRINOLIO.Managers;
    using System;
    using System.Collections;
    using BRINOLIO.Managers.SocialPlatforms;

    public class ChatViewComponent : ListViewComponent {

        public Image viewBack;
        public WindowComponentBase chatBody;
        public InputFieldComponent inputField;
        public ButtonComponent hideButton;
        public ButtonWithTipComponent telegramInvite;
        public LocalizationKey keyTelegramInviteTooltip;
        public LocalizationKey keyTelegramInviteTooltipDisabled;
        public LocalizationKey keyChatHeader;
        public WindowComponentBase container;
        public ListViewComponent membersList;

        /// <summary>
        /// Focus as last recorded by the input callbacks. Submitted text is sent only while it is
        /// true.
        /// </summary>
        private bool hasFocus = false;
        /// <summary>
        /// Whether the body was last expanded. The delayed show skips when it is already true, and
        /// HideBody clears it.
        /// </summary>
        private bool lastState;
        /// <summary>
        /// The pending delayed show. A new focus change stops it before starting another.
        /// </summary>
        private Coroutine showHideCoroutine;
        public float offsetY = 200f;
        public float waitForHideShow = 0.2f;
        /// <summary>
        /// GetRowHeight adds paddingHeight to each measured row and subtracts deltaWidth from the
        /// measuring width.
        /// </summary>
        public float paddingHeight = 30f;
        public float deltaWidth = 40f;
        /// <summary>
        /// Rows shown while collapsed. It is passed to SetMaxOutputCount at init and in HideBody.
        /// </summary>
        public int hiddenMaxCount = 3;
        /// <summary>
        /// Values written to the scroll rect's sizeDelta.x on expand and collapse.
        /// </summary>
        public float sizeDeltaXOpened = -550f;
        public float sizeDeltaXClosed = -50f;
            
        /// <summary>
        /// Every message added so far, indexed by row. Cells read their text and their height from
        /// here.
        /// </summary>
        private List<ChatMsg> items = new List<ChatMsg>();
        private List<ChatMember> members = new List<ChatMember>();
        
        public override void OnLocalizationChanged() {
            
            base.OnLocalizationChanged();
            
            this.ChangeLocalization();

        }

        private void ChangeLocalization() {

            // The normal tooltip is restored only while the button is enabled; during the
            // cooldown, the coroutine sets the tooltip text.
            if (this.telegramInvite.IsInteractable() == true) {

                this.telegramInvite.SetTextToTip(this.keyTelegramInviteTooltip);

            }

        }

        public override void OnInit() {
            
            base.OnInit();

            // Pressing invite sends the invite, disables the button and starts the cooldown that
            // turns it back on.
            this.telegramInvite.SetCallback(() => {
                
                TelegramManager.SendInvite(SocialUtils.GetActive().GetLocalProfile().userName);
                this.telegramInvite.SetDisabled();
                
                this.StartCoroutine(this.ShowTelegramInviteButton());

            });

            // The first callback refreshes hasFocus; the second handles submitted text.
            this.inputField.SetCallbacks((text) => {
                
                this.hasFocus = this.inputField.HasFocus();
                
            }, (text) => {
                
                // Entries that trim to a single backtick or closing bracket are cleared and never
                // sent.
                if (text.Trim() == "`" || text.Trim() == "]") {
                    this.inputField.SetText(string.Empty);
                    return;
                }

                if (string.IsNullOrEmpty(text)) return;
                
                // Text submitted without focus is dropped and stays in the field.
                if (this.hasFocus == false) return;

                // The field is cleared and refocused before sending. Nothing is added to items
                // here; items grows only through AddMessage.
                this.inputField.SetText(string.Empty);
                this.inputField.SetFocus();
                
                var profile = SocialUtils.GetActive().GetLocalProfile();
                var defMessage = new ChatMsg {

                    messageType = (int)ChatMessageType.Common,
                    senderId = profile.serverUserId,
                    sender = profile.userName,
                    msg = text,

                };
                
                if (Application.isPlaying) ChatManager.instance.SendMsg(defMessage);

            });

            this.inputField.SetOnFocusChangedCallback((focus) => {
                
                // Only a real change in focus restarts the delayed show. The coroutine acts only
                // when focus was gained, so losing focus never collapses the body.
                if (this.hasFocus != focus) {
                    if (this.showHideCoroutine != null) this.StopCoroutine(this.showHideCoroutine);
                    this.showHideCoroutine = this.StartCoroutine(this.ShowHideBody_YIELD(this.waitForHideShow, focus));
                }

                this.hasFocus = focus;

            });
            
            this.hideButton.SetCallback(() => {
            
                this.inputField.SetText(string.Empty);
                this.HideBody();
            
            });

            if (Application.isPlaying) {

                // Existing users are copied with added set to true and passed one by one through
                // OnMembersChanged, which rebuilds the members list each time.
                var members = ChatManager.instance.GetUsers();
                foreach (var member in members) {

                    var memberNew = new ChatMember();
                    memberNew.ts = member.ts;
                    memberNew.room = member.room;
                    memberNew.senderId = member.senderId;
                    memberNew.sender = member.sender;
                    memberNew.added = true;
                    memberNew.whereIs = member.whereIs;
                    memberNew.state = member.state;
                    this.OnMembersChanged(memberNew);

                }
                
                ChatManager.instance.RegisterOnMember(this.OnMembersChanged);
                ChatManager.instance.RegisterOnMessage(this.OnChatMessage);

                // This runs after the seeding loop, so the header ends on the online count; count
                // is not copied into the seeded members.
                this.OnMembersCountChanged(ChatManager.instance.GetUsersOnline());

                this.AddStartingMessages();

            }

            this.SetMaxOutputCount(this.hiddenMaxCount);
            
            this.ChangeLocalization();

        }

        public override void OnDeinit(System.Action callback) {
            
            ChatManager.instance.UnregisterOnStateListAll();
            ChatManager.instance.UnregisterOnMessage(this.OnChatMessage);
            ChatManager.instance.UnregisterOnMember(this.OnMembersChanged);

            base.OnDeinit(callback);
            
        }

        IEnumerator<byte> ShowTelegramInviteButton() {

            // The cooldown lasts 1800 seconds of accumulated Time.deltaTime, so the button returns
            // after about 30 minutes.
            var wait = 1800f;
            var timer = 0f;
            var timerInt = 0;
            while (timer < wait) {
                
                timer += Time.deltaTime;
                
                // The tooltip changes once per whole second and uses the previous second's value.
                // When timer passes 1.0, timerInt is still 0, so the tip shows 1800 seconds left;
                // past 2.0 it shows 1799.
                if (timerInt != (int)timer) {
                    this.telegramInvite.SetTextToTip(LocalizationSystem.Get(this.keyTelegramInviteTooltipDisabled, TextComponent.FormatValue(wait - timerInt, TextValueFormat.Time)));
                }
                timerInt = (int)timer;
                
                yield return 0;

            }
            
            this.telegramInvite.SetTextToTip(this.keyTelegramInviteTooltip);
            this.telegramInvite.SetEnabled();

        }

        public override float GetRowHeight(int row) {

            // The source cell measures the formatted message at the scroll rect width minus
            // deltaWidth, and paddingHeight is added. A view 600 wide is measured at 560, and text
            // 48 high gives a row of 78.
            return (this.source as ChatCellComponent).GetHeight(this.items[row], this.scrollRect.transform.AsRect().rect.size - Vector2.right * this.deltaWidth) + this.paddingHeight;

        }

        private IEnumerator ShowHideBody_YIELD(float time, bool state) {

            // After the delay, a show runs only when state is true and the body is not already
            // expanded; false does nothing.
            yield return new WaitForSeconds(time);
            if (state == true) {

                if (this.lastState == state) yield break;
                this.lastState = state;
                
                this.ShowBody();

            }

        }

        public void HideBody() {
            
            // Collapsing disables the backdrop and clears lastState so the next focus can expand
            // again. It also clamps scrolling and puts the content back at its origin before
            // narrowing the view.
            this.viewBack.enabled = false;
            this.lastState = false;
            this.chatBody.Hide();
            this.scrollRect.movementType = ScrollRect.MovementType.Clamped;
            this.scrollRect.content.anchoredPosition = Vector2.zero;
            var rt = this.scrollRect.transform.AsRect();
            var size = rt.sizeDelta;
            size.x = this.sizeDeltaXClosed;
            rt.sizeDelta = size;
            
            // Once the view is limited to hiddenMaxCount rows, it tries ScrollToLast and then pins
            // the content to the bottom, at normalized position 0.
            this.SetMaxOutputCount(this.hiddenMaxCount, () => {
                
                this.ScrollToLast();
                this.scrollRect.content.localPosition = Vector3.zero;
                this.scrollRect.verticalNormalizedPosition = 0f;
                this.scrollRect.content.anchoredPosition = Vector2.zero;
                
            });

            // The hosting window must be a ChatScreen, whose root position is restored here.
            this.GetWindow<ChatScreen>().OnChatPositionReset();
            
        }
        
        public void ShowBody() {
            
            this.viewBack.enabled = true;
            this.chatBody.Show(false);
            var rt = this.scrollRect.transform.AsRect();
            var size = rt.sizeDelta;
            size.x = this.sizeDeltaXOpened;
            rt.sizeDelta = size;
            this.scrollRect.enabled = true;
            
            // -1 replaces the collapsed row limit. Elastic scrolling comes back only in the
            // callback, after scrolling to the newest message.
            this.SetMaxOutputCount(-1, () => {
                
                this.ScrollToLast();
                this.scrollRect.movementType = ScrollRect.MovementType.Elastic;
                this.scrollRect.content.anchoredPosition = Vector2.zero;
                
            });

        }
        
        private void OnChatMessage(ChatMsg message) {
            
            this.AddMessage(message);
            
        }
        
        private void OnMembersChanged(ChatMember member) {

            // The header count takes each event's count before the list changes.
            this.OnMembersCountChanged(member.count);
            
            // Added members are appended. A removal drops every entry with that senderId, so
            // repeated entries all go at once.
            if (member.added == true) {
                this.members.Add(member);
            } else {
                this.members.RemoveAll((m) => m.senderId == member.senderId);
            }

            // The whole members list is reset and reloaded on every event, not only the changed
            // row.
            this.membersList.BeginLoad();
            {
                this.membersList.SetItems(this.members.Count, (MemberCellComponent item, int index) => {

                    this.UpdateMemberCell(item, index);
                    
                });
                this.membersList.ReloadData();
            }
            this.membersList.EndLoad();

        }

        private void UpdateMemberCell(MemberCellComponent item, int index) {
            
            if (index >= 0 && index < this.members.Count) {
                
                var member = this.members[index];
                item.SetInfo(member);
                
            } else {
                
                UnityEngine.Debug.LogWarning("[ ChatView ] Wrong index: " + index);
                
            }

        }
        
        private void OnMembersCountChanged(int count) {

            this.hideButton.SetText(this.keyChatHeader, count);

        }

        public override void LateUpdate() {
            
            base.LateUpdate();
            
            // While this component is shown and its window is current, focus goes back to the
            // input on any frame it was lost.
            if (this.GetComponentState() == WindowObjectState.Shown && this.GetWindow() == WindowSystem.GetCurrentWindow()) {

                if (this.inputField.HasFocus() == false) {

                    this.inputField.SetFocus();

                }
                
            }
            
        }

        public void SetError() {
            
            this.Hide();
            
        }
        
        public void AddStartingMessages() {

            if (Application.isPlaying == false) return;

        }

        public void AddMessage(ChatMsg msg) {

            this.items.Add(msg);

            this.AddMessage_INTERNAL(msg);
            // When the view was not at the bottom, scrollY is reduced by the new row's height
            // instead of jumping to the newest message.
            if (this.ScrollToLast() == false) {
                this.scrollY -= this.GetRowHeight(this.items.Count - 1);
            }

        }

        public void AddMessage_INTERNAL(ChatMsg msg) {
            
            // Cells fill from items by index, so a message must be in items before AddItem is
            // called.
            this.AddItem((element, index) => {

                var chatItem = element as ChatCellComponent;
                chatItem.SetInfo(this.items[index]);

            });

        }

        public bool ScrollToLast(bool onLastOnly = true) {

            if (this.items.Count > 0) {
                
                var scrollPos = this.scrollRect.verticalNormalizedPosition;
                // Scrolls only when forced or when the view sits at the bottom, with normalized
                // position at or below 0.0001. An empty list never scrolls.
                if (onLastOnly == false || scrollPos <= 0.0001f) {
                    
                    this.ReloadData();
                    // The target is the last row's offset minus the view height minus offsetY. For
                    // example, a row at 2000 with a 500-high view and offsetY 200 gives 1300.
                    this.scrollY = this.GetScrollYForRow(this.items.Count - 1, false) - this.scrollRect.transform.AsRect().rect.height - this.offsetY;

                    return true;

                }

            }

            return false;

        }

    }
    
    /// <summary>
    /// One member row: the name comes from sender, and a state text from SocialUtils is refreshed
    /// when localization changes.
    /// </summary>
    public class MemberCellComponent : WindowComponent {

        [Header("Member Cell Component")]
        public TextComponent username;
        public TextComponent where;

        private ChatMember member;

        public void SetInfo(ChatMember member) {
            
            // The same member instance is applied only once; later calls with it return at once.
            if (this.member == member) return;
            this.member = member;
            
            this.username.SetText(member.sender);
            
            this.SetStates(member);
            
        }

        public void SetStates(ChatMember chatMember) {
            
            this.where.SetText(SocialUtils.GetStateText(chatMember.state));
            
        }

        public override void OnLocalizationChanged() {

            base.OnLocalizationChanged();
            
            this.SetStates(this.member);
            
        }
        
    }

}
