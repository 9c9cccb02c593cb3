/*
 * Builds the friends popup list. SetData and SetDataCustom flatten profiles and friend-request
 * notifications into a list of Item rows, each section led by a header Item, and UpdateData binds
 * those rows onto FriendsCellComponent elements created by the list. Refresh fetches friends from
 * FriendsManager, optionally adds request notifications, rebuilds through SetData and then
 * registers the first cell with console key navigation. The flags and ignore list set on this
 * component are passed to every cell and decide which buttons appear and which rows are disabled.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using UnityEngine.Extensions;
using BRINOLIO.Managers.SocialPlatforms;
using System.Collections.Generic;
using System;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Menu.FriendsPopup.Components {
    
    public class FriendsViewComponent : ListComponent {
        
        public ButtonComponent customInviteButton;
        
        public LocalizationKey headerRequests;
        
        public LocalizationKey headerCommon;
        
        public LocalizationKey headerOther;
        
        /// <summary>
        /// Preferred height given to header rows; profile rows get back their cached height.
        /// </summary>
        public float headerHeight = 90f;
        
        /// <summary>
        /// When true, Refresh also fetches friend-request notifications and places them at the top.
        /// </summary>
        public bool showRequests = false;
        
        /// <summary>
        /// Rows in display order; cell click callbacks index into this list when invoked.
        /// </summary>
        private List<FriendsViewComponent.Item> items = new List<FriendsViewComponent.Item>();
        
        /// <summary>
        /// Server ids of profiles to disable; a non-null list also puts every cell into invite
        /// mode.
        /// </summary>
        private List<long> ignoreList;
        
        /// <summary>
        /// Holds each element's preferred height from its first binding, restored when a reused
        /// element goes from a header back to a profile row.
        /// </summary>
        private Dictionary<FriendsCellComponent, float> rowHeights = new Dictionary<FriendsCellComponent, float>();
        
        public FriendsViewComponent.Flags flags;
        
        public override void OnShowBegin() {
            base.OnShowBegin();
        }
        
        public override void OnHideBegin() {
            base.OnHideBegin();
        }
        
        public override void OnDeinit(System.Action callback) {
            base.OnDeinit(callback);
        }
        
        public void SetFlags(FriendsViewComponent.Flags flags) {
            this.flags = flags;
        }
        
        public void SetIgnoreList(List<long> ignoreList) {
            this.ignoreList = ignoreList;
        }
        
        /// <summary>
        /// An error hides the whole list.
        /// </summary>
        public void SetError() {
            this.Hide();
        }
        
        public void SetSocialInviteButtonState(bool state, System.Action onClick) {
            if (this.customInviteButton != null) {
                this.customInviteButton.ShowHide(state);
                this.customInviteButton.SetCallback(onClick);
            }
        }
        
        /// <summary>
        /// Index 0 is the first row in display order, which is a header whenever any section was
        /// built.
        /// </summary>
        public FriendsCellComponent GetFirst() {
            return this.GetItem<FriendsCellComponent>(0);
        }
        
        /// <summary>
        /// Lists only profiles with no friend link in either direction, under the Other header; if
        /// none match, the rows stay empty.
        /// </summary>
        public void SetDataCustom(IProfile[] items, System.Action<IProfile, string> onChoose, System.Action<IProfile> onAddClick, System.Action<IProfile> onRemoveClick, System.Action<FriendsCellComponent> onItemUpdate) {
            this.items.Clear();
            FriendsViewComponent.Item item = null;
            var dataOther = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(items, x => {
                return (
                    x.isFriendToMe == false &&
                    x.isMeToFriend == false
                );
            }));
            if (dataOther != null &&
                dataOther.Length > 0) {
                item = new FriendsViewComponent.Item();
                item.header = true;
                item.keyCaption = this.headerOther;
                this.items.Add(item);
                for (int i = 0; i < dataOther.Length; ++i) {
                    var tileItem2 = new FriendsViewComponent.Item();
                    tileItem2.info = dataOther[i];
                    this.items.Add(tileItem2);
                }
            }
            this.UpdateData(onChoose, onAddClick, onRemoveClick, onItemUpdate);
        }

        /// <summary>
        /// Sections are added in this order, each only when non-empty: request notifications,
        /// outgoing requests, Common-list friends and other friends. Profiles that fit none of
        /// these are left out.
        /// </summary>
        public void SetData(IProfile[] items, System.Action<IProfile, string> onChoose, System.Action<IProfile> onAddClick, System.Action<IProfile> onRemoveClick, System.Action<FriendsCellComponent> onItemUpdate, INotificationFriendRequest[] requests = null) {
            this.items.Clear();
            FriendsViewComponent.Item item = null;
            if (requests != null &&
                requests.Length > 0) {
                item = new FriendsViewComponent.Item();
                item.header = true;
                item.keyCaption = this.headerRequests;
                this.items.Add(item);
                for (int i = 0; i < requests.Length; ++i) {
                    var tileItem2 = new FriendsViewComponent.Item();
                    tileItem2.request = requests[i];
                    this.items.Add(tileItem2);
                }
            }
            // Outgoing requests are profiles where the link exists from me to them but not from
            // them to me.
            var dataRequested = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(items, x => {
                return (
                    x.isMeToFriend == true &&
                    x.isFriendToMe == false
                );
            }));
            if (dataRequested != null &&
                dataRequested.Length > 0) {
                // This section reuses the headerRequests caption, so a list with both kinds of
                // request shows two Requests headers.
                item = new FriendsViewComponent.Item();
                item.header = true;
                item.keyCaption = this.headerRequests;
                this.items.Add(item);
                for (int i = 0; i < dataRequested.Length; ++i) {
                    var tileItem2 = new FriendsViewComponent.Item();
                    tileItem2.info = dataRequested[i];
                    this.items.Add(tileItem2);
                }
            }
            // OrderByDescending on a bool puts true first, so friends who are not offline lead.
            // The sort is stable, so for example [A offline, B online, C busy] becomes B, C, A.
            var dataFriends = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderByDescending<IProfile, bool>(System.Linq.Enumerable.Where(items, x => {
                return (
                    x.IsInList(FriendsListType.Common) == true &&
                    x.isFriend == true
                );
            }), x => {
                return (x.state != UnityEngine.SocialPlatforms.UserState.Offline);
            }));
            if (dataFriends != null &&
                dataFriends.Length > 0) {
                item = new FriendsViewComponent.Item();
                item.header = true;
                item.keyCaption = this.headerCommon;
                this.items.Add(item);
                for (int i = 0; i < dataFriends.Length; ++i) {
                    var tileItem2 = new FriendsViewComponent.Item();
                    tileItem2.info = dataFriends[i];
                    this.items.Add(tileItem2);
                }
            }
            // Friends not in the Common list, ordered the same way.
            var dataOther = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OrderByDescending<IProfile, bool>(System.Linq.Enumerable.Where(items, x => {
                return (
                    x.IsNotInList(FriendsListType.Common) == true &&
                    x.isFriend == true
                );
            }), x => {
                return (x.state != UnityEngine.SocialPlatforms.UserState.Offline);
            }));
            if (dataOther != null &&
                dataOther.Length > 0) {
                item = new FriendsViewComponent.Item();
                item.header = true;
                item.keyCaption = this.headerOther;
                this.items.Add(item);
                for (int i = 0; i < dataOther.Length; ++i) {
                    var tileItem2 = new FriendsViewComponent.Item();
                    tileItem2.info = dataOther[i];
                    this.items.Add(tileItem2);
                }
            }
            this.UpdateData(onChoose, onAddClick, onRemoveClick, onItemUpdate);
        }
        
        public void UpdateData(System.Action<IProfile, string> onChoose, System.Action<IProfile> onAddClick, System.Action<IProfile> onRemoveClick, System.Action<FriendsCellComponent> onItemUpdate) {
            // SetItems supplies one element per row and runs this callback for each index.
            this.SetItems<FriendsCellComponent>(this.items.Count, (element, index) => {
                // Non-header rows get the height the element had when it was first used.
                if (this.rowHeights.ContainsKey(element) == false) this.rowHeights[element] = element.layoutElement.preferredHeight;
                element.layoutElement.preferredHeight = this.items[index].header == true ? (this.headerHeight) : this.rowHeights[element];
                element.ResetTransform();
                // Every cell's invite mode follows only whether an ignore list is set.
                element.SetAsInvite(this.ignoreList != null);
                // The click closures capture the index and read this.items when invoked, so they
                // act on whatever row sits at that index at click time.
                element.SetInfo(this.items[index], onItemUpdate, () => { 
                    onChoose(this.items[index].info, null);
                }, () => {
                    onAddClick(this.items[index].info);
                }, () => {
                    onRemoveClick(this.items[index].info);
                }, this.flags);
                // Profile rows are then given an enabled state based on whether their server id is
                // absent from the ignore list.
                if (this.items[index].header == false && this.items[index].info != null) {
                    element.SetEnabledState(this.ignoreList == null || this.ignoreList.Contains(this.items[index].info.serverUserId) == false);
                }
                element.Show(false);
            });
        }
        
        /// <summary>
        /// BeginLoad is paired with EndLoad on every path: success with or without requests, a
        /// request-fetch failure and a friends-fetch failure. Failures leave the previous rows in
        /// place.
        /// </summary>
        public void Refresh(System.Action<IProfile, string> onChoose, System.Action<IProfile> onAddClick, System.Action<IProfile> onRemoveClick) {
            this.BeginLoad();
            BRINOLIO.Managers.FriendsManager.GetFriends((friends) => {
                if (this.showRequests == true) {
                    BRINOLIO.Managers.NotificationsManager.GetList<INotificationFriendRequest>(requests => {
                        // Requests are added only when the notification fetch succeeds.
                        this.RefreshComplete(onChoose, onAddClick, onRemoveClick, friends, requests.ToArray());
                        this.EndLoad();
                    }, null, () => {
                        this.EndLoad();
                    });
                } else {
                    this.RefreshComplete(onChoose, onAddClick, onRemoveClick, friends, null);
                    this.EndLoad();
                }
                
            }, (resp) => {
                this.EndLoad();
            }, false);
        }
        
        /// <summary>
        /// Rebuilt rows carry no onItemUpdate callback. The first cell becomes a horizontal console
        /// selector only when the window has a ConsoleKeys module and the list is visible.
        /// </summary>
        private void RefreshComplete(System.Action<IProfile, string> onChoose, System.Action<IProfile> onAddClick, System.Action<IProfile> onRemoveClick, IProfile[] friends, INotificationFriendRequest[] requests) {
            this.SetData(friends, onChoose, onAddClick, onRemoveClick, null, requests);

            var keys = this.GetWindow().GetModule<ConsoleKeys>();
            if (keys != null && (this.IsVisible() == true)) {
                keys.AddSelector(this.GetFirst(), ConsoleKeys.Axis.Horizontal);
            }
        }

        /// <summary>
        /// One row: a header with keyCaption, or a body row holding either a profile in info or a
        /// friend request.
        /// </summary>
        [System.SerializableAttribute()]
        public class Item {
            
            public IProfile info;
            
            public INotificationFriendRequest request;
            
            public bool header;
            
            public LocalizationKey keyCaption;
        }
        
        /// <summary>
        /// Bit flags combined with |; for example, AddButton | RemoveButton = 3 lets both buttons
        /// appear.
        /// </summary>
        public enum Flags : byte {
            
            None = 0,
            
            AddButton = 1,
            
            RemoveButton = 2,
        }
    }
}
