/*
 * Renders one row of the friends list, which is either a section header or a profile or
 * friend-request row with avatar, name, list-type icons, online state and add/remove buttons.
 * FriendsViewComponent binds each row through SetInfo. SetInfo also subscribes the row to its
 * profile's state changes through FriendsManager, and that subscription is dropped when the row is
 * rebound, becomes invisible or starts hiding. State changes, enable updates and add/remove
 * results all pass through UpdateButtons and UpdateInfo, and UpdateInfo reports back to the list
 * through the onItemUpdate callback.
 */
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Menu.NotificationsPopup;

namespace BRINOLIO.UI.Menu.FriendsPopup.Components {
    
    public class FriendsCellComponent : ButtonComponent, IListViewHandler {
        
        /// <summary>
        /// Optional; when unassigned, profile rows are bound without an avatar.
        /// </summary>
        [UnityEngine.HeaderAttribute("Friends Cell Component")]
        public LinkerComponent avatarLinker;
        
        private ProfileAvatarComponent avatar;
        
        public TextComponent username;
        
        public TextComponent state;
        
        /// <summary>
        /// Each entry is shown or hidden from the row's list type during SetInfo, and request rows
        /// use Common.
        /// </summary>
        public FriendsCellComponent.Icon[] icons;
        
        public UnityEngine.GameObject headerContainer;
        
        public UnityEngine.GameObject infoContainer;
        
        public ButtonComponent addButton;
        
        public ImageComponent invited;
        
        public ButtonComponent removeButton;
        
        public TextComponent header;
        
        /// <summary>
        /// Optional; SetInfo gives header rows flexibleWidth 1 so they span the row and resets
        /// profile rows to 0, while the list sets its preferred height.
        /// </summary>
        public UnityEngine.UI.LayoutElement layoutElement;
        
        /// <summary>
        /// Profile behind the row, or null for request rows; it keys the state-change subscription
        /// and the add and remove actions.
        /// </summary>
        private IProfile info;
        
        private Action onClick;
        
        private Action onAddClick;
        
        private Action onRemoveClick;
        
        /// <summary>
        /// Called from UpdateInfo after each binding, state change or add/remove result; cleared on
        /// deinit.
        /// </summary>
        private Action<FriendsCellComponent> onItemUpdate;
        
        private FriendsViewComponent.Item item;
        
        public UnityEngine.Color colorOffline;
        
        public UnityEngine.Color colorOnline;
        
        public UnityEngine.Color colorBusy;
        
        /// <summary>
        /// Bit mask from the list that decides which of the add and remove buttons may appear.
        /// </summary>
        private FriendsViewComponent.Flags flags;
        
        /// <summary>
        /// Invite mode: when true, only profiles in the Online state are enabled.
        /// </summary>
        private bool setAsInvite;
        
        public void SetInfo(FriendsViewComponent.Item item, Action<FriendsCellComponent> onItemUpdate, Action onClick, Action onAddClick, Action onRemoveClick, FriendsViewComponent.Flags flags) {
            this.flags = flags;
            this.item = item;
            this.onItemUpdate = onItemUpdate;
            // Header rows only set the caption and swap the visible container.
            if (item.header == true) {
                this.header.SetText(item.keyCaption);
                this.headerContainer.SetActive(true);
                this.infoContainer.SetActive(false);
                if (this.layoutElement != null) {
                    this.layoutElement.flexibleWidth = (1f);
                }
            } else {
                if (this.avatarLinker != null) {
                    // The avatar is resolved through the linker on every binding and filled only
                    // when a profile is present.
                    this.avatarLinker.Get<ProfileAvatarComponent>(out this.avatar);
                    if (item.info != null) this.avatar.SetInfo(item.info, false);
                }
                if (this.layoutElement != null) {
                    this.layoutElement.flexibleWidth = (0f);
                }
                this.headerContainer.SetActive(false);
                this.infoContainer.SetActive(true);
                this.onClick = onClick;
                this.onAddClick = onAddClick;
                this.onRemoveClick = onRemoveClick;
                // A request row has no profile, so info is cleared when the cell is reused.
                ((IListViewHandler)(this)).OnItemBecomeInvisible();
                // Assigned only after the previous profile's listener is removed, so that
                // subscription is dropped under the old id.
                this.info = item.info;
                if (item.info != null) {
                    // Example: a profile whose listType includes Common shows every icon whose own
                    // listType shares a bit with it.
                    for (int i = 0; i < this.icons.Length; ++i) {
                        this.icons[i].SetState(this.info.listType);
                    }
                    this.username.SetText(this.info.userName);
                } else if (item.request != null) {
                    for (int i = 0; i < this.icons.Length; ++i) {
                        this.icons[i].SetState(FriendsListType.Common);
                    }
                    this.username.SetText(item.request.GetSenderName());
                }
                // Every non-header row goes through UpdateButtons, which hides both buttons when info is unset.
                this.SetCallback(this.onClick);
                // A reused row starts from a hidden add button before UpdateButtons decides its
                // visibility.
                this.addButton.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
                this.addButton.SetCallback(OnAddClick);
                if (this.removeButton != null) {
                    this.removeButton.SetCallback(OnRemoveClick);
                }
                this.UpdateButtons();
                // UpdateInfo recomputes the enabled state and notifies onItemUpdate;
                // OnItemBecomeVisible then subscribes to the new profile's state.
                this.UpdateInfo();
                ((IListViewHandler)(this)).OnItemBecomeVisible();
            }
        }
        
        /// <summary>
        /// The value passed in does not decide the result: headers are disabled, and in invite mode
        /// only Online profiles are enabled. For example, setAsInvite true with state Busy gives
        /// disabled.
        /// </summary>
        public override IInteractableComponent SetEnabledState(bool state) {
            base.SetEnabledState(this.item.header == false && (this.setAsInvite == false || this.item.info.state == UserState.Online));
            // Profile and request rows re-evaluate their buttons after every enable change.
            if (this.item.header == false) {
                this.UpdateButtons();
            }
            return this;
        }
        
        public void SetAsInvite(bool state) {
            this.setAsInvite = state;
        }
        
        /// <summary>
        /// Unregisters before registering the same handler, so a repeated call for one profile does
        /// not add a second subscription as long as the manager matches handlers.
        /// </summary>
        void IListViewHandler.OnItemBecomeVisible() {
            if (this.info != null) {
                BRINOLIO.Managers.FriendsManager.UnregisterStateChanged(this.info.serverUserId, OnStateChanged);
                BRINOLIO.Managers.FriendsManager.RegisterStateChanged(this.info.serverUserId, OnStateChanged);
            }
        }

        void IListViewHandler.OnItemBecomeInvisible() {
            if (this.info != null) {
                BRINOLIO.Managers.FriendsManager.UnregisterStateChanged(this.info.serverUserId, OnStateChanged);
            }
        }
        
        /// <summary>
        /// State text and colour are rebuilt from the stored profile rather than from the argument,
        /// and then the enable state and the list are refreshed.
        /// </summary>
        private void OnStateChanged(UserState state) {
            this.SetState(this.info);
            this.UpdateInfo();
        }
        
        /// <summary>
        /// The enable state changes only when a profile is bound, but onItemUpdate fires on every
        /// call, request rows included.
        /// </summary>
        private void UpdateInfo() {
            if (this.info != null) {
                this.SetEnabledState(this.setAsInvite == false || this.info.state == UserState.Online);
            }
            if (this.onItemUpdate != null) this.onItemUpdate(this);
        }
        
        private void UpdateButtons() {
            if (this.info == null) {
                if (this.addButton != null) this.addButton.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
                if (this.removeButton != null) this.removeButton.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
                return;
            }
            // Friend status comes from FriendsManager, not from the profile's own flags. Example:
            // flags AddButton|RemoveButton (3) for a non-friend shows add and hides remove, while
            // flags None hides both.
            var isFriend = BRINOLIO.Managers.FriendsManager.IsMyFriend(this.info.serverUserId);
            if (isFriend == false) {
                if (this.addButton != null) this.addButton.ShowHide((this.flags & FriendsViewComponent.Flags.AddButton) != 0, AppearanceParameters.Default().ReplaceImmediately(true));
                if (this.removeButton != null) this.removeButton.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
            } else {
                if (this.removeButton != null) this.removeButton.ShowHide((this.flags & FriendsViewComponent.Flags.RemoveButton) != 0, AppearanceParameters.Default().ReplaceImmediately(true));
                if (this.addButton != null) this.addButton.Hide(AppearanceParameters.Default().ReplaceImmediately(true));
            }
        }
        
        /// <summary>
        /// Drops the state subscription when the row starts hiding, so hidden rows stop reacting to
        /// state changes.
        /// </summary>
        public override void OnHideBegin() {
            base.OnHideBegin();
            ((IListViewHandler)(this)).OnItemBecomeInvisible();
        }
        
        /// <summary>
        /// Clearing the callback keeps a later UpdateInfo, such as one from a pending add or
        /// remove, from calling back into the list owner.
        /// </summary>
        public override void OnDeinit(Action callback) {
            base.OnDeinit(callback);
            this.onItemUpdate = null;
        }
        
        /// <summary>
        /// Panel show and hide events arrive as manual events and toggle the invited marker.
        /// </summary>
        public override void OnManualEvent<T>(T data) {
            base.OnManualEvent<T>(data);
            if (data is IOnShowPanel) {
                OnShowPanel();
            } else if (data is IOnHidePanel) {
                OnHidePanel();
            }
        }
        
        public IProfile GetInfo() {
            return this.info;
        }
        
        public FriendsViewComponent.Item GetItem() {
            return this.item;
        }
        
        public void FireOnClick() {
            if (this.onClick != null) this.onClick();
        }
        
        public void OnShowPanel() {
            // This method only shows the marker; OnHidePanel hides it.
            if (SocialUtils.GetActive().IsInvited(this.info) == true) {
                this.invited.Show();
            }
        }
        
        public void OnHidePanel() {
            this.invited.Hide();
        }
        
        public void OnHoverChanged(bool state) {
            // Hover toggles the add button only for profiles that are not yet invited and can be
            // invited; otherwise hover changes nothing.
            if (SocialUtils.GetActive().IsInvited(this.info) == false && SocialUtils.GetActive().CanBeInvited(this.info) == true) {
                if (state == true) this.addButton.Show();
                else this.addButton.Hide();
            }
        }
        
        public void OnAddClick() {
            // The row is disabled and the add button hidden while the request is pending, so the
            // add cannot be clicked again until a result arrives.
            this.SetDisabled();
            this.addButton.Hide();
            BRINOLIO.Managers.FriendsManager.Add(this.info.serverUserId, () => {
                // A destroyed Unity object compares equal to null, so results that arrive after
                // the cell is destroyed are ignored.
                if (this == null) { return; }
                this.SetEnabled();
                this.UpdateButtons();
                this.UpdateInfo();
                this.onAddClick();
            }, (err) => {
                if (this == null) { return; }
                BRINOLIO.Managers.GameManager.RaiseError(err);
                this.SetEnabled();
                this.UpdateButtons();
                this.UpdateInfo();
            });
        }
        
        public void OnRemoveClick() {
            // Rows built without a remove button ignore the call entirely.
            if (this.removeButton == null) return;
            this.SetDisabled();
            this.removeButton.Hide();
            BRINOLIO.Managers.FriendsManager.Remove(this.info.serverUserId, () => {
                if (this == null) { return; }
                // Removes the Common list from the stored profile before the buttons are
                // re-evaluated and the list callback runs.
                this.info.RemoveFromFriendList(BRINOLIO.ServerApi.FriendsListType.Common);
                this.SetEnabled();
                this.UpdateButtons();
                this.UpdateInfo();
                this.onRemoveClick();
            }, (err) => {
                if (this == null) { return; }
                BRINOLIO.Managers.GameManager.RaiseError(err);
                this.SetEnabled();
                this.UpdateButtons();
                this.UpdateInfo();
            });
        }
        
        /// <summary>
        /// A null profile leaves the label unchanged.
        /// </summary>
        public void SetState(IProfile friendInfo) {
            if (friendInfo == null) {
                return;
            }
            this.state.SetText(SocialUtils.GetStateText(friendInfo));
            var color = this.colorOffline;
            // Offline and Online have their own colours, and any other state uses colorBusy.
            if (friendInfo.state == UserState.Offline) {
                color = this.colorOffline;
            } else if (friendInfo.state == UserState.Online) {
                color = this.colorOnline;
            } else {
                color = this.colorBusy;
            }
            this.state.SetTextColor(color);
        }
        
        /// <summary>
        /// Re-applies localized text: the header caption for header rows and the state text for
        /// profile rows.
        /// </summary>
        public override void OnLocalizationChanged() {
            base.OnLocalizationChanged();
            if (this.item.header == true) {
                this.header.SetText(this.item.keyCaption);
            } else if (this.info != null) {
                SetState(this.info);
            }
        }
        
        /// <summary>
        /// Pairs a list-type mask with the image shown for it.
        /// </summary>
        [System.SerializableAttribute()]
        public class Icon {
            
            public FriendsListType listType;
            
            public ImageComponent icon;
            
            /// <summary>
            /// Bitwise test: the icon shows when its listType shares any bit with the given type,
            /// so one icon can match several combined types.
            /// </summary>
            public void SetState(FriendsListType listType) {
                if ((this.listType & listType) != 0) {
                    this.icon.Show(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
                } else {
                    this.icon.Hide(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
                }
            }
        }
    }
}
