/*
 * Lays out a waiting-room players list: a serializable Layout holds a row of player slots and
 * optional separators, and the outer component forwards each call to it. Filling the list turns
 * the layout on, sets how many slots are visible, then fills those slots group by group and styles
 * each separator as either a team or a versus divider. While the layout's state is off, filling,
 * invitation and progress calls are ignored. Drag support finds the visible slot whose box
 * overlaps the dragged player and reports a source and target slot index for reordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.BattlePreparing.Waiting {
    public class PlayersListComponent : WindowComponent {
        /// <summary>
        /// Unity serializes the public fields; state and count are not serialized and start as
        /// false and zero at runtime.
        /// </summary>
        [Serializable]
        public class Layout {
            /// <summary>
            /// Shown or hidden as a whole by SetState.
            /// </summary>
            public WindowComponent container;

            /// <summary>
            /// Set only by SetState. SetPlayers, ShowInvitations, ShowProgress and SetProgress do
            /// nothing until SetState(true) has run.
            /// </summary>
            bool state;

            public LinkerComponent[] playersLink;
            /// <summary>
            /// Matched to player slots by index. It may be shorter than playersLink, in which case
            /// the later slots get no separator.
            /// </summary>
            public LinkerComponent[] separatorsLink;

            /// <summary>
            /// Visible slot count from SetCount; FindDropPoint only considers slots below it.
            /// </summary>
            int count;

            /// <summary>
            /// When false, most methods return at once. SetCount, ChangeMyHero, SetDraggableState
            /// and the drop helpers still run.
            /// </summary>
            public bool enabled = true;

            /// <summary>
            /// Subtracted from each target slot's size in FindDropPoint, so the default of -100 on
            /// x makes every target box 100 wider.
            /// </summary>
            public Vector2 dropSizeDelta = new Vector2(-100f, 0f);
            /// <summary>
            /// Added to the dragged box's position before overlaps are tested.
            /// </summary>
            public Vector2 dropPositionDelta = new Vector2(0f, 0f);

            /// <summary>
            /// Shows the slots below count and hides the rest. A count above the array length shows
            /// every slot.
            /// </summary>
            public void SetCount(int count) {
                this.count = count;
                for (var i = 0; i < this.playersLink.Length; i++) {
                    this.playersLink[i].ShowHide(i < count);
                }
            }

            /// <summary>
            /// Fills slots in order from the groups, moving to the next group when the current one
            /// runs out. Needs SetCount first, because count decides which slots are filled and
            /// which are hidden.
            /// </summary>
            public void SetPlayers(Mode mode, SeparatorComponent vsItem, SeparatorComponent teamItem, List<PlayersGroup> groups, BRINOLIO.ServerApi.HistoryListTO.HistoryItem.Player[] allPlayers = null, bool withoutSeparators = false) {
                if (this.enabled == false) return;
                if (this.state == false) return;

                int groupIndex = 0;
                int index = 0;

                // groups must hold at least one group, or this index throws.
                var groupInfo = groups[0];

                for (int slotIndex = 0; slotIndex < this.playersLink.Length; slotIndex++) {
                    
                    var separatorLink = slotIndex < this.separatorsLink.Length ? this.separatorsLink[slotIndex] : null;
                    var playerLink = this.playersLink[slotIndex];

                    // Hidden slots keep whatever separator they had.
                    if (slotIndex >= this.count) {

                        playerLink.HideExcludeChilds();
                        continue;

                    } else {
                        
                        var item = playerLink.Get<PlayerComponent>();
                        playerLink.ShowExcludeChilds();

                        // index is the position within the current group, not the slot number.
                        var playerInfo = groupInfo.players[index];
                        item.SetInfo(mode, playerInfo);

                        var separator = separatorLink != null ? this.separatorsLink[slotIndex].Get<SeparatorComponent>() : null;
                        SeparatorComponent sample = null;

                        index++;
                        // When a group runs out, this slot's separator takes the versus look;
                        // otherwise it takes the team look. With two groups of 2 and count 4,
                        // slots 0 and 2 get team separators and slots 1 and 3 get versus
                        // separators.
                        if (index >= groupInfo.players.Count) {
                            groupIndex++;
                            if (groupIndex < groups.Count) {
                                groupInfo = groups[groupIndex];
                                index = 0;
                            }
                            sample = vsItem;
                        } else {
                            sample = teamItem;
                        }

                        if (separator != null) {
                            separator.back.SetImage(sample.back);
                            separator.icon.SetImage(sample.icon);
                            // The images are copied first, then the separator is hidden at once.
                            if (withoutSeparators == true) {
                                separator.Hide(immediately: true);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Updates only the slots whose user id equals the active social platform's local
            /// server user id. Slots with no user info are skipped.
            /// </summary>
            public void ChangeMyHero(HeroInfo heroInfo) {
                for (int i = 0; i < this.playersLink.Length; i++) {
                    var item = this.playersLink[i].Get<PlayerComponent>();
                    var userInfo = item.GetUserInfo().GetInfo();
                    if (userInfo != null && userInfo.user != null && userInfo.user.id == SocialUtils.GetActive().GetLocalProfile().serverUserId) {
                        item.SetInfo(heroInfo);
                    }
                }
            }

            /// <summary>
            /// Slot i is paired with room slot i, so slot order must match the room's slots. Checks
            /// enabled but not state.
            /// </summary>
            public void ShowReadyState() {
                if (this.enabled == false) return;

                for (int i = 0; i < this.playersLink.Length; i++) {

                    var item = this.playersLink[i].Get<PlayerComponent>();
                    item.ShowReadyState(CustomGameManager.GetRoom().GetSlot(i));

                }
            }

            /// <summary>
            /// Each callback gets the slot index it came from, so callers can tell which slot the
            /// action belongs to.
            /// </summary>
            public void ShowInvitations(Action<IProfile, int> onFriendInvite, Action<int> onBotInvite, Action<int> onCancelInvite, Action<int> onDrop) {
                if (this.enabled == false) return;
                if (this.state == false) return;

                for (var slotIndex = 0; slotIndex < this.playersLink.Length; slotIndex++) {
                    // A C# for loop shares one variable across iterations, so each lambda needs
                    // its own copy, or they would all see the final value.
                    var index = slotIndex;
                    var item = this.playersLink[slotIndex].Get<PlayerComponent>();
                    item.ShowInvitations(CustomGameManager.GetRoom().GetSlot(slotIndex),
                        onFriendInvite: (friendInfo) => { onFriendInvite(friendInfo, index); },
                        onBotInvite: () => { onBotInvite(index); },
                        onCancelInvite: () => { onCancelInvite(index); },
                        onDrop: () => { onDrop(index); });
                }
            }

            public void ShowProgress() {
                if (this.enabled == false) return;
                if (this.state == false) return;

                for (int i = 0; i < this.playersLink.Length; i++) {

                    var item = this.playersLink[i].Get<PlayerComponent>();
                    item.ShowProgress();

                }
            }
            /// <summary>
            /// Sets the progress only on the slots that the predicate accepts. Slots without a
            /// PlayerComponent are skipped.
            /// </summary>
            public void SetProgress(Func<PlayerComponent, bool> predicate, float progress) {
                if (this.enabled == false) return;
                if (this.state == false) return;
                
                for (int i = 0; i < this.playersLink.Length; i++) {
                    var item = this.playersLink[i].Get<PlayerComponent>();
                    if (item != null &&
                        predicate(item) == true) {
                        
                        item.SetProgress(progress);

                    }
                }
            }

            /// <summary>
            /// Records the state that gates the filling calls, and shows or hides the container to
            /// match.
            /// </summary>
            public void SetState(bool state, bool immediately = false) {
                if (this.enabled == false) return;
                
                this.state = state;
                if (this.state == true) {

                    // Showing is always immediate; only hiding honours the immediately argument.
                    this.container.ShowExcludeChilds(immediately: true);
                    
                } else {

                    this.container.HideExcludeChilds(immediately: immediately);
                    
                }
                
                // Loaders are hidden in every slot, both when turning on and when turning off.
                for (int i = 0; i < this.playersLink.Length; i++) {
                    var item = this.playersLink[i].Get<PlayerComponent>();
                    item.HideLoader();
                }
                
            }

            /// <summary>
            /// Wires drag callbacks for every slot. While dragging, it highlights the slot under
            /// the dragged player. On release, a found target triggers onReplace(sourceSlot,
            /// targetSlot).
            /// </summary>
            public void SetDraggableState(bool state, Action<int, int> onReplace, Action onDragBegin) {
                for (int index = 0; index < this.playersLink.Length; index++) {
                    // The lambdas need their own copy of the loop index.
                    var slotIndex = index;
                    var player = this.playersLink[index].Get<PlayerComponent>();
                    // The container's vertical scale is passed to each player along with the
                    // callbacks.
                    player.SetDraggableState(state, this.container.transform.localScale.y, onBegin: () => {
                        onDragBegin?.Invoke();
                    }, onDrag: () => {
                        // The drop target is recomputed on every drag event, so the highlight
                        // follows the pointer.
                        var dropIndex = this.FindDropPoint(player);
                        this.ShowHighlightedDrop(player, dropIndex);
                        this.ShowDrops(player);
                    }, onEnd: () => {
                        var dropIndex = this.FindDropPoint(player);
                        // -1 means no slot overlaps, so no replacement is reported.
                        if (dropIndex > -1) {
                            onReplace(slotIndex, dropIndex);
                        }

                        // The drag is reset and the drop markers hidden whether or not a target
                        // was found.
                        player.ResetDrag();
                        this.HideDrops(player);
                    });
                }
            }

            /// <summary>
            /// Returns the first visible slot, in index order, whose box overlaps the dragged
            /// player's box, or -1. For example, a player at (200,100) of size (100,50) gives a box
            /// centred at (150,75). If its slot link is (100,50), the first loop moves the centre
            /// to (200,50).
            /// </summary>
            public int FindDropPoint(PlayerComponent sourcePlayer) {
                var result = -1;
                var rt = sourcePlayer.rectTransform;
                var dropBox = new Bounds(rt.anchoredPosition - rt.sizeDelta * 0.5f + this.dropPositionDelta, rt.sizeDelta);
                // Finds the dragged player's own slot, then resizes and shifts the box to that
                // slot's size. If the player is not among the visible slots, the box keeps its
                // first size and centre.
                for (int index = 0; index < this.count; index++) {
                    var item = this.playersLink[index].Get<PlayerComponent>();
                    if (sourcePlayer == item) {
                        dropBox.size = ((RectTransform)this.playersLink[index].transform).sizeDelta;
                        dropBox.center = dropBox.center + new Vector3(dropBox.size.x * 0.5f, -dropBox.size.y * 0.5f);
                        break;
                    }
                }
                for (int index = 0; index < this.count; index++) {
                    var item = this.playersLink[index].Get<PlayerComponent>();
                    if (sourcePlayer == item) continue;
                    
                    rt = item.transform.parent as RectTransform;
                    // Target boxes are centred on the slot's parent position. For example, a
                    // parent of size (300,80) with the default dropSizeDelta gives a box of
                    // (400,80).
                    var objBox = new Bounds(rt.anchoredPosition, rt.sizeDelta - dropSizeDelta);
                    if (objBox.Intersects(dropBox)) {
                        result = index;
                        break;
                    }
                }
                return result;
            }

            /// <summary>
            /// Highlights only the slot at slotIndex and clears all the others, so -1 clears every
            /// highlight.
            /// </summary>
            public void ShowHighlightedDrop(PlayerComponent exclude, int slotIndex) {
                for (int index = 0; index < this.playersLink.Length; index++) {
                    var item = this.playersLink[index].Get<PlayerComponent>();
                    if (index == slotIndex) {
                        item.ShowHighlightDrop();
                    } else {
                        item.HideHighlightDrop();
                    }
                }
            }
            /// <summary>
            /// ShowDrops and HideDrops cover every slot, visible or not, except the dragged one.
            /// </summary>
            public void ShowDrops(PlayerComponent exclude) {
                for (int index = 0; index < this.playersLink.Length; index++) {
                    var item = this.playersLink[index].Get<PlayerComponent>();
                    if (item != exclude) item.ShowDrop();
                }
            }
            public void HideDrops(PlayerComponent exclude) {
                for (int index = 0; index < this.playersLink.Length; index++) {
                    var item = this.playersLink[index].Get<PlayerComponent>();
                    if (item != exclude) item.HideDrop();
                }
            }

        }

        public enum ItemType : byte {
            Any,
            Player,
            VS,
            Team,
        }

        /// <summary>
        /// Templates whose back and icon images are copied onto separators: vsItem between groups,
        /// teamItem within a group.
        /// </summary>
        [Header("Players List")]
        public SeparatorComponent vsItem;
        public SeparatorComponent teamItem;
        public Layout layout;

        /// <summary>
        /// The order matters. SetState(true) must come first, or SetPlayers returns early, and
        /// SetCount must come before SetPlayers, because count bounds the filled slots.
        /// </summary>
        public void SetPlayers(Mode mode, int playersCount, List<PlayersGroup> groups, BRINOLIO.ServerApi.HistoryListTO.HistoryItem.Player[] allPlayers = null, bool withoutSeparators = false) {
            var count = playersCount;
            this.layout.SetState(true, immediately: false);
            this.layout.SetCount(count);
            this.layout.SetPlayers(mode, this.vsItem, this.teamItem, groups, allPlayers, withoutSeparators);
        }

        public void ChangeMyHero(HeroInfo heroInfo) {
            this.layout.ChangeMyHero(heroInfo);
        }

        /// <summary>
        /// Hides the list at once and turns state off, so filling, invitation and progress calls
        /// are ignored until SetPlayers runs again.
        /// </summary>
        public void Clear() {
            this.layout.SetState(false, immediately: true);
        }

        /// <summary>
        /// Goes straight to the slots, so it works even when the layout is disabled or turned off.
        /// </summary>
        public void HideLoaders() {
            for (int i = 0; i < this.layout.playersLink.Length; i++) {
                this.layout.playersLink[i].Get<PlayerComponent>().HideLoader();
            }
        }

        public void ShowReadyState() {
            this.layout.ShowReadyState();
        }

        public void SetDraggableState(bool state, Action<int, int> onReplace, Action onDragBegin) {
            this.layout.SetDraggableState(state, onReplace, onDragBegin);
        }

        public void ShowInvitations(Action<IProfile, int> onFriendInvite, Action<int> onBotInvite, Action<int> onCancelInvite, Action<int> onDrop) {
            this.layout.ShowInvitations(onFriendInvite, onBotInvite, onCancelInvite, onDrop);
        }

        public void ShowProgress() {
            this.layout.ShowProgress();
        }
        public void SetProgress(Func<PlayerComponent, bool> predicate, float progress) {
            this.layout.SetProgress(predicate, progress);
        }

    }
}
