using System;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using PlayerConnectionInfo = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result.PlayerConnectionInfo;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Components;
using BRINOLIO.UI.Menu.NotificationsPopup;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.BattlePreparing {
    /// <summary>
    /// One player slot of the battle preparing list: the player's name, avatar and hero, the
    /// loading progress of the player, and, in a room, the ready mark, the invitation buttons of
    /// an empty slot and drag to swap slots.
    /// </summary>
    public class PlayerComponent : WindowComponent, IBeginDragHandler, IDragHandler, IEndDragHandler {

        public UserInfoComponent userInfo;
        public TextComponent heroName;
        public ProgressComponent progress;

        public ImageComponent readyState;
        public ButtonComponent inviteFriendButton;
        public ButtonComponent inviteBotButton;
        public ButtonComponent waitingButton;
        public ButtonComponent dropButton;

        public ImageComponent dropReady;
        public ImageComponent dropHighlighted;

        private bool draggable;
        private bool dragging;
        private float dragScale = 1f;
        private Action onDragBegin;
        private Action onDragging;
        private Action onDragEnd;

        public RectTransform rectTransform {
            get { return this.transform as RectTransform; }
        }

        public UserInfoComponent GetUserInfo() {
            return this.userInfo;
        }

        /// <summary>
        /// Fills the slot from the connection info; a slot without a user shows nothing of a
        /// player.
        /// </summary>
        public void SetInfo(Mode mode, PlayerConnectionInfo info) {

            this.userInfo.SetInfo(info);

            if (info != null && info.user != null) {
                var heroInfo = HeroesManager.GetInfo(info.user.hero.clientId, info.user.hero.level);
                if (heroInfo != null) this.SetInfo(heroInfo);
            } else {
                this.heroName.SetText(string.Empty);
            }

        }

        /// <summary>
        /// Shows another hero for the player of this slot.
        /// </summary>
        public void SetInfo(HeroInfo heroInfo) {
            this.heroName.SetText(heroInfo.title);
        }

        public void ShowProgress() {
            this.progress.SetValue(0f, true);
            this.progress.Show();
        }

        public void SetProgress(float value) {
            this.progress.SetValue(value, false);
        }

        public void HideLoader() {
            this.progress.Hide();
        }

        public void ShowReadyState(CustomGameManager.Room.Slot slot) {
            this.readyState.ShowHide(slot != null && slot.isReady == true);
        }

        /// <summary>
        /// A taken slot offers to drop its player (not the local player); an empty slot offers to
        /// invite a friend, chosen in the friends popup, or a bot; a slot waiting for an invited
        /// player offers to cancel the invitation.
        /// </summary>
        public void ShowInvitations(CustomGameManager.Room.Slot slot, Action<IProfile> onFriendInvite, Action onBotInvite, Action onCancelInvite, Action onDrop) {

            var isEmpty = (slot == null || slot.IsEmpty() == true);
            var isInviting = (isEmpty == true && slot != null && slot.IsInviting() == true);
            var isMe = (isEmpty == false && slot.userInfo.id == SocialUtils.GetActive().GetLocalProfile().serverUserId);

            this.dropButton.SetCallback(() => { onDrop(); });
            this.dropButton.ShowHide(isEmpty == false && isMe == false);

            this.waitingButton.SetCallback(() => { onCancelInvite(); });
            if (isInviting == true) this.waitingButton.SetText(slot.invitedUsername);
            this.waitingButton.ShowHide(isInviting);

            this.inviteFriendButton.SetCallback(() => {

                var popup = WindowSystem.FindOpened<NotificationsPopupScreen>();
                if (popup == null) return;

                popup.ShowWithParameters(NotificationsPopupScreen.TabView.Friends, true, (IProfile friendInfo, string customUserId) => {

                    onFriendInvite(friendInfo);
                    popup.HidePanel();

                });

            });
            this.inviteFriendButton.ShowHide(isEmpty == true && isInviting == false);

            this.inviteBotButton.SetCallback(() => { onBotInvite(); });
            this.inviteBotButton.ShowHide(isEmpty == true && isInviting == false);

        }

        /// <summary>
        /// scale is the vertical scale of the list, so a drag follows the pointer on a scaled
        /// list.
        /// </summary>
        public void SetDraggableState(bool state, float scale, Action onBegin, Action onDrag, Action onEnd) {
            this.draggable = state;
            this.dragScale = scale;
            this.onDragBegin = onBegin;
            this.onDragging = onDrag;
            this.onDragEnd = onEnd;
        }

        public void OnBeginDrag(PointerEventData eventData) {
            if (this.draggable == false) return;

            this.dragging = true;
            if (this.onDragBegin != null) this.onDragBegin();
        }

        public void OnDrag(PointerEventData eventData) {
            if (this.draggable == false || this.dragging == false) return;

            Vector2 point = WindowSystem.ConvertPointScreenToWindow(eventData.delta, this);
            this.rectTransform.anchoredPosition += point / this.dragScale;

            if (this.onDragging != null) this.onDragging();
        }

        public void OnEndDrag(PointerEventData eventData) {
            if (this.draggable == false || this.dragging == false) return;

            this.dragging = false;
            if (this.onDragEnd != null) this.onDragEnd();
        }

        /// <summary>
        /// Puts the slot back on its place in the list.
        /// </summary>
        public void ResetDrag() {
            this.rectTransform.anchoredPosition = Vector2.zero;
        }

        public void ShowDrop() {
            this.dropReady.Show();
        }

        public void HideDrop() {
            this.dropReady.Hide();
            this.dropHighlighted.Hide();
        }

        public void ShowHighlightDrop() {
            this.dropHighlighted.Show();
        }

        public void HideHighlightDrop() {
            this.dropHighlighted.Hide();
        }

    }
}
