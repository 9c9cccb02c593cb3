/*
 * Lays out the player slots of a custom room from a ConnectedGroup, walking its groups in order
 * and styling the separators between slots as team or versus. It also answers room-wide questions
 * (all ready, full, first free slot). Each SlotComponent is wired to private forwarding handlers,
 * and SetDraggableState gives each one drag callbacks that find the overlapped slot, highlight it,
 * and report a (from, to) pair through onReplace. count is set by SetInfo and bounds every loop,
 * so SetInfo must run before the queries and SetDraggableState. Invites go through the friends tab
 * of an already opened notifications popup.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.BattlePreparing;
using BRINOLIO.UI.Menu.NotificationsPopup;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using ME;
using Rect = UnityEngine.Rect;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    public class SlotsComponent : WindowComponent
    {
        public WindowComponent container;
        public LinkerComponent[] playersLink;
        public LinkerComponent[] separatorsLink;
        public SeparatorComponent vsItem;
        public SeparatorComponent teamItem;
        /// <summary>
        /// Added to the dragged slot's bounds size before the overlap test in FindDropPoint, which
        /// widens or narrows how close a slot must come to count as a target.
        /// </summary>
        public Vector2 dropSizeDelta;

        private Action<int> onKick;
        private Action<IProfile, int, string> onInvite;
        private Action<int> onInviteCancel;
        private Action<int, int> onReplace;
        /// <summary>
        /// Number of visible slots from the last SetInfo.
        /// </summary>
        private int count;

        /// <summary>
        /// Read only in SetInfo and passed to each slot there, so SetDisabled and SetEnabled take
        /// effect on the next SetInfo.
        /// </summary>
        public bool interactable = true;

        public float dragFactor = 1f;
        /// <summary>
        /// Passed to every slot; (1, 0) keeps only horizontal pointer movement.
        /// </summary>
        public Vector2 dragFactors = new Vector2(1f, 0f);

        public void Init(Action<int> onKick, Action<IProfile, int, string> onInvite, Action<int> onInviteCancel, Action<int, int> onReplace)
        {
            this.onKick = onKick;
            this.onInvite = onInvite;
            this.onInviteCancel = onInviteCancel;
            this.onReplace = onReplace;
        }

        public void SetDisabled()
        {
            this.interactable = false;
        }

        public void SetEnabled()
        {
            this.interactable = true;
        }

        private void OnKick(int slotIndex)
        {
            this.onKick(slotIndex);
        }

        private void OnInvite(int slotIndex)
        {
            this.OnInviteDefault(slotIndex);
        }

        private void OnInviteDefault(int slotIndex)
        {
            // If the notifications popup is not open, the invite request is silently dropped.
            var popup = WindowSystem.FindOpened<NotificationsPopupScreen>();
            if (popup != null)
            {
                popup.ShowWithParameters(NotificationsPopupScreen.TabView.Friends, true, (IProfile friendInfo, string customUserId) => {

                    Debug.Log("onFriendSelect");
                    // slotIndex is captured, so the chosen friend is invited into the slot that
                    // was clicked.
                    this.onInvite(friendInfo, slotIndex, customUserId);
                    popup.HidePanel();

                });
            }
        }

        private void OnInviteCancel(int slotIndex)
        {
            this.onInviteCancel(slotIndex);
        }
        public void SetInfo(ConnectedGroup groupInfo, bool immediately)
        {
            // groups[0] must exist; ipg is the position inside the current group and pgi is the
            // group index.
            List<PlayersGroup> groups = groupInfo.groups;
            this.count = groupInfo.playersCount;
            Mode mode = groupInfo.mode;

            int ipg = 0;
            int pgi = 0;
            var pg = groups[0];
            for (int i = 0; i < this.playersLink.Length; ++i)
            {
                var sep = (i < this.separatorsLink.Length && this.separatorsLink[i] != null) ? this.separatorsLink[i] : null;
                var pl = this.playersLink[i];
                // Links past count are hidden; their separators are left as they are.
                if (i >= this.count)
                {
                    pl.Hide(immediately);
                    continue;
                }
                SlotComponent slot = pl.Get<SlotComponent>();
                pl.Show(AppearanceParameters.Default().ReplaceResetAnimation().ReplaceImmediately(immediately));

                // Takes players in group order, so slot i holds the i-th player across all groups.
                PlayerConnectionInfo info = pg.players[ipg];
                slot.Init(i, this.OnKick, this.OnInvite, this.OnInviteCancel, this.interactable);
                slot.SetInfo(CustomGameManager.GetRoom().GetSlot(i), mode, info);

                // Focus stops at the first and last visible slot instead of wrapping.
                slot.navigateRightInfo.stop = (i == this.count - 1);
                slot.navigateLeftInfo.stop = (i == 0);

                SeparatorComponent sepRes = (sep != null ? this.separatorsLink[i].Get<SeparatorComponent>() : null);
                SeparatorComponent newSep = null;
                ipg += 1;
                // In a 2v2 (two groups of two, count 4), slots 0 and 2 get the team separator and
                // slots 1 and 3 the versus one; after the last group pg stays on that group.
                if (ipg >= pg.players.Count)
                {
                    pgi += 1;
                    if (pgi < groups.Count)
                    {
                        pg = groups[pgi];
                        ipg = 0;
                    }
                    newSep = this.vsItem;
                } else
                {
                    newSep = this.teamItem;
                }

                if (sepRes != null)
                {
                    if (newSep != null)
                    {
                        // The separator after slot i copies its images from vsItem or teamItem.
                        sepRes.back.SetImage(newSep.back);
                        sepRes.icon.SetImage(newSep.icon);
                        sepRes.Show();
                    } else
                    {
                        sepRes.Hide();
                    }
                }
            }
        }

        public bool IsAllReady()
        {
            // Returns true when count is zero.
            bool isAllReady = true;
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                if (slot.IsReady() == false)
                {
                    isAllReady = false;
                    break;
                }
            }

            return isAllReady;
        }

        public int GetFirstFreeIndex()
        {
            // Returns 0 when no visible slot is empty, so a 0 can also mean "none"; check IsFull
            // first.
            int index = 0;
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                if (slot.IsEmpty() == true)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        public bool IsFull()
        {
            // Returns true when count is zero.
            bool isFull = true;
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                if (slot.IsEmpty() == true)
                {
                    isFull = false;
                    break;
                }
            }

            return isFull;
        }

        public void UpdateReadyStates()
        {
            // Copies each slot's ready flag from the room state to its readyState image.
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                var slotInfo = CustomGameManager.GetRoom().GetSlot(i);
                slot.SetReadyState(slotInfo.isReady);
            }
        }

        public void SetDraggableState(bool state)
        {
            for (int i = 0; i < this.count; ++i)
            {
                // A copy made per iteration, because lambdas would otherwise capture the single
                // loop variable i and all see its final value.
                var fsIndex = i;
                var playerDrag = this.playersLink[i].Get<SlotComponent>();
                playerDrag.SetDraggableState(state, this.dragFactor, this.dragFactors, onDragBegin: () => {

                }, onDragging: () => {

                    // Re-runs on every pointer move: highlights only the overlapped slot (none
                    // when -1) and shows drop markers on all other slots.
                    var slotIndex = this.FindDropPoint(playerDrag);
                    this.ShowHighlightedDrop(playerDrag, slotIndex);
                    this.ShowDrops(playerDrag);

                }, onDrop: () => {

                    var slotIndex = this.FindDropPoint(playerDrag);
                    // Dropping with no overlap only snaps the slot back.
                    if (slotIndex > -1)
                    {
                        this.onReplace(fsIndex, slotIndex);
                    }
                    playerDrag.ResetDrag();
                    this.HideDrops(playerDrag);

                }, onChange: (SlotComponent slotFrom, SlotComponent slotTo) => {

                    // The controller swap takes both indices from the slots themselves, because
                    // the source is selectedToDragSlot rather than this slot.
                    this.onReplace(slotFrom.slotIndex, slotTo.slotIndex);
                    playerDrag.ResetDrag();
                    this.HideDrops(playerDrag);

                });
            }
        }

        public int FindDropPoint(SlotComponent sourcePlayer)
        {
            int result = -1;
            var rect = sourcePlayer.rectTransform;
            // Both sets of bounds are taken relative to this component, so they share one space;
            // changing Bounds.size keeps the center, so the growth is split evenly on both sides.
            var rectBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(this.transform, rect);
            rectBounds.size += this.dropSizeDelta.XY();
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                // Scans in index order and returns the first other slot that intersects, or -1
                // when none does.
                if (sourcePlayer == slot) continue;

                var targetRect = slot.rectTransform;
                var res = RectTransformUtility.CalculateRelativeRectTransformBounds(this.transform, targetRect).Intersects(rectBounds);
                if (res == true)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        public void ShowHighlightedDrop(SlotComponent exclude, int slotIndex)
        {
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                // Passing -1 removes every highlight.
                if (i == slotIndex)
                {
                    slot.ShowHighlightDrop();
                } else
                {
                    slot.HideHighlightDrop();
                }
            }
        }

        public void ShowDrops(SlotComponent exclude)
        {
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                // The dragged slot is skipped, so it never shows a drop marker itself.
                if (slot != exclude)
                {
                    slot.ShowDrop();
                }
            }
        }

        public void HideDrops(SlotComponent exclude)
        {
            for (int i = 0; i < this.count; ++i)
            {
                SlotComponent slot = this.playersLink[i].Get<SlotComponent>();
                if (slot != exclude)
                {
                    slot.HideDrop();
                }
            }
        }
    }
}
