/*
 * Shows one player slot of a custom game room and lets its player be moved to another slot, either
 * by pointer drag or by a controller pick-and-drop flow. SetInfo chooses which of three buttons is
 * visible (player, pending invite or invite), and Click forwards to whichever one is showing.
 * Pointer drag moves the rectTransform and reports begin, move and drop through callbacks stored
 * by SetDraggableState, and the owner picks the target and calls ResetDrag. The controller flow
 * uses the static selectedToDragSlot shared by every instance: A on a draggable slot stores it, A
 * on another slot hands both slots to onChange, and B cancels. Init must run before SetInfo,
 * because the button callbacks, IsReady and IsMe read the callbacks and slotIndex it stores.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database.Map;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Input;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Menu;
using BRINOLIO.UI.Menu.Components;
using ME;
using RaceInfo = BRINOLIO.Database.RaceInfo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.UI.Menu.NotificationsPopup;
using BRINOLIO.UI.Menu.MultiplayerCustomTab;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    public class SlotComponent : WindowComponentNavigation, IDragHandler, IBeginDragHandler, IEndDragHandler, Managers.Input.IDraggable
    {
        /// <summary>
        /// Set by Init; when false, Click, RedrawConsoleKeys and OnNavigationLeave do nothing, and
        /// the action buttons stay hidden or disabled.
        /// </summary>
        public bool interactable;

        /// <summary>
        /// Static, so it is shared by all slots: it holds the slot picked with the controller and
        /// is null while no pick is in progress.
        /// </summary>
        public static SlotComponent selectedToDragSlot;

        public RectTransform rectTransform;
        public ImageComponent flagIcon;
        public ButtonComponent playerInfo;
        public ButtonComponent inviteButton;
        public ButtonComponent waitingButton;
        public ImageComponent dropReady;
        public ImageComponent dropHighlighted;
        public ImageComponent readyState;
        public LinkerComponent avatarLinker;
        /// <summary>
        /// Resolved through avatarLinker.Get(ref ...) the first time SetInfo sees a user.
        /// </summary>
        private ProfileAvatarComponent avatar;
        public LocalizationKey keyDropCaption;
        public LocalizationKey keyDragCaption;
        public LocalizationKey keyDropCancelCaption;
        public LocalizationKey keyDropPlayerCaption;

        /// <summary>
        /// Room slot index, passed back to the kick and invite callbacks and used for
        /// CustomGameManager lookups.
        /// </summary>
        public int slotIndex;
        private Action<int> onKick;
        private Action<int> onInvite;
        private Action<int> onInviteCancel;

        /// <summary>
        /// True when the last SetInfo had a user; IsEmpty, IsDraggable and OnBeginDrag depend on
        /// it.
        /// </summary>
        private bool hasInfo;

        /// <summary>
        /// draggable comes from SetDraggableState; dragging is true only between an accepted
        /// OnBeginDrag and OnEndDrag.
        /// </summary>
        private bool draggable;
        private bool dragging;
        private Vector2 dragFactors;
        private float dragFactor;

        private Action onDragBegin;
        private Action onDragging;
        private Action onDrop;
        private Action<SlotComponent, SlotComponent> onChange;

        public override void OnInit()
        {
            base.OnInit();
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();
            // Hides all three buttons at once so none is visible before SetInfo picks one; Reset
            // then clears the drop markers.
            this.playerInfo.Hide(AppearanceParameters.Default().ReplaceImmediately());
            this.inviteButton.Hide(AppearanceParameters.Default().ReplaceImmediately());
            this.waitingButton.Hide(AppearanceParameters.Default().ReplaceImmediately());
            this.Reset();
        }

        public bool IsInteractable()
        {
            // Reports only visibility; the interactable field is checked separately in Click.
            return this.IsVisible();
        }

        public IInteractableControllerComponent Click()
        {
            // Only the first visible button is clicked, in the order player, invite, waiting.
            if (this.interactable == false) return this;
            if (this.playerInfo.IsVisible() == true)
            {
                this.playerInfo.Click();
            } else
            if (this.inviteButton.IsVisible() == true)
            {
                this.inviteButton.Click();
            } else
            if (this.waitingButton.IsVisible() == true)
            {
                this.waitingButton.Click();
            }
            return this;
        }

        public override void OnNavigationEnter()
        {
            base.OnNavigationEnter();
        }

        /// <summary>
        /// Sets the controller keys for one of three states: a pick is in progress, this slot can
        /// start a pick, or neither (default keys).
        /// </summary>
        public void RedrawConsoleKeys()
        {
            if (this.interactable == false) return;

            var consoleKeys = this.GetWindow().GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                if (SlotComponent.selectedToDragSlot != null)
                {
                    // Keeps the source slot marked as drop-ready while focus moves between other
                    // slots.
                    SlotComponent.selectedToDragSlot.ShowDrop();

                    consoleKeys.HideAll();
                    // A is hidden on the picked slot itself, so a slot cannot be dropped onto
                    // itself.
                    if (SlotComponent.selectedToDragSlot == this)
                    {
                        consoleKeys.Hide(Manager.InputKey.A);
                    } else
                    {
                        this.ShowHighlightDrop();

                        consoleKeys.Show(Manager.InputKey.A);
                        consoleKeys.SetCaption(Manager.InputKey.A, this.keyDropCaption);
                        consoleKeys.SetCallback(ConsoleKeys.DefaultEvent.Action, (side) => {

                            if (SlotComponent.selectedToDragSlot != null)
                            {
                                // Hands the source and this slot to onChange, which SlotsComponent
                                // turns into a replace request.
                                if (this.onChange != null) this.onChange(SlotComponent.selectedToDragSlot, this);

                                // Cleared before the redraw below, so the redraw falls through to
                                // the normal drag or default layout.
                                SlotComponent.selectedToDragSlot = null;

                                if (consoleKeys.resetToDefaults == true)
                                {
                                    consoleKeys.Reset();
                                } else
                                {
                                    this.GetWindow<MultiplayerCustomTabScreen>().ResetConsoleKeys();
                                }

                                this.RedrawConsoleKeys();
                            }

                        });
                    }

                    // B cancels the pick; it is shown both on the source slot and on every target
                    // slot.
                    consoleKeys.Show(Manager.InputKey.B);
                    consoleKeys.SetCaption(Manager.InputKey.B, this.keyDropCancelCaption);
                    consoleKeys.SetCallback(ConsoleKeys.DefaultEvent.Back, (side) => {

                        this.HideHighlightDrop();
                        this.HideDrop();
                        // Also clears the source slot's markers, since the focused slot is usually
                        // a different one.
                        SlotComponent.selectedToDragSlot.HideDrop();
                        SlotComponent.selectedToDragSlot = null;

                        if (consoleKeys.resetToDefaults == true)
                        {
                            consoleKeys.Reset();
                        } else
                        {
                            this.GetWindow<MultiplayerCustomTabScreen>().ResetConsoleKeys();
                        }

                        this.RedrawConsoleKeys();

                    });

                    // Horizontal navigation is turned on so focus can move to another slot while a
                    // target is being chosen.
                    consoleKeys.SetHorizontalAxisState(true);
                } else
                if (this.IsDraggable() == true)
                {
                    consoleKeys.Show(Manager.InputKey.A);
                    consoleKeys.SetCaption(Manager.InputKey.A, this.keyDragCaption);
                    consoleKeys.SetCallback(ConsoleKeys.DefaultEvent.Action, (side) => {

                        // Storing this slot and redrawing at once switches the same slot to the
                        // pick layout.
                        SlotComponent.selectedToDragSlot = this;
                        this.RedrawConsoleKeys();

                    });

                    // On another player's occupied slot, B runs Click, which reaches the player
                    // button and onKick; your own slot gets no B.
                    if (this.hasInfo == true && this.IsMe() == false)
                    {
                        consoleKeys.Show(Manager.InputKey.B);
                        consoleKeys.SetCaption(Manager.InputKey.B, this.keyDropPlayerCaption);
                        consoleKeys.SetCallback(ConsoleKeys.DefaultEvent.Back, (side) => {

                            this.Click();

                            if (consoleKeys.resetToDefaults == true)
                            {
                                consoleKeys.Reset();
                            } else
                            {
                                this.GetWindow<MultiplayerCustomTabScreen>().ResetConsoleKeys();
                            }

                            this.RedrawConsoleKeys();

                        });
                    } else
                    {
                        consoleKeys.Hide(Manager.InputKey.B);
                    }
                } else
                {
                    // Empty or non-draggable slots get the default action key and no B.
                    consoleKeys.SetActionDefault();
                    consoleKeys.Hide(Manager.InputKey.B);
                }
            }
        }

        public override void OnNavigationLeave()
        {
            base.OnNavigationLeave();
            // Leaving during a pick clears only this slot's markers and restores the keys;
            // selectedToDragSlot is kept, and the next focused slot redraws the source's drop
            // marker.
            if (this.interactable == false) return;

            var consoleKeys = this.GetWindow().GetModule<ConsoleKeys>();
            if (consoleKeys != null)
            {
                if (SlotComponent.selectedToDragSlot != null)
                {
                    this.HideHighlightDrop();
                    this.HideDrop();
                    if (consoleKeys.resetToDefaults == true)
                    {
                        consoleKeys.Reset();
                    } else
                    {
                        this.GetWindow<MultiplayerCustomTabScreen>().ResetConsoleKeys();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the index and callbacks that SetInfo's button callbacks and the room lookups use.
        /// </summary>
        public void Init(int slotIndex, Action<int> onKick, Action<int> onInvite, Action<int> onInviteCancel, bool interactable)
        {
            this.slotIndex = slotIndex;
            this.onKick = onKick;
            this.onInvite = onInvite;
            this.onInviteCancel = onInviteCancel;
            this.interactable = interactable;
        }

        private void Reset()
        {
            this.HideDrop();
            this.HideHighlightDrop();
        }

        public bool IsReady()
        {
            // Reads the ready flag from the room state, not from the readyState image.
            return CustomGameManager.GetRoom().GetSlot(this.slotIndex).isReady;
        }

        public bool IsMe()
        {
            PlayerConnectionInfo.UserInfo info = CustomGameManager.GetRoom().GetSlot(this.slotIndex).userInfo;
            // False for a slot with no user; otherwise compares the slot user id with the local
            // profile's serverUserId.
            return info != null && info.id == SocialUtils.GetActive().GetLocalProfile().serverUserId;
        }

        public bool IsEmpty()
        {
            return !this.hasInfo;
        }

        public void SetReadyState(bool state)
        {
            this.readyState.ShowHide(state, AppearanceParameters.Default().ReplaceResetAnimation());
        }

        public void SetInfo(CustomGameManager.Room.Slot slotInfo, Mode mode, PlayerConnectionInfo info)
        {
            const bool isEnabled = true;
            {
                this.Reset();

                // The flag is set for every slot, empty or not: it uses the first PlayerInfo whose
                // color matches the connection's color.
                RaceInfo.PlayerColor color = info.info.GetColor();
                PlayerInfo nextPlayerInfo = DatabaseManager.GetFilteredFirst<PlayerInfo>((PlayerInfo x) => x.color == color);
                this.flagIcon.SetImage(nextPlayerInfo.flag);
            }

            // Occupancy comes from info.user, while the invite state below comes from slotInfo.
            this.hasInfo = (info.user != null);
            if (this.hasInfo == true)
            {
                this.playerInfo.SetText(info.user.name);

                this.avatarLinker.Get(ref this.avatar).SetInfo(info.user.avatarIndex, info.user.avatarBorderIndex);
                // The player button can be pressed only for other players and only when the slot
                // is interactable, so the local player cannot kick themselves.
                this.playerInfo.SetEnabledState(info.user.id != SocialUtils.GetActive().GetLocalProfile().serverUserId && this.interactable == isEnabled);
                this.playerInfo.SetCallback(() => {

                    if (this.onKick != null) this.onKick(this.slotIndex);

                });
                this.playerInfo.Show();
                this.waitingButton.Hide();
                this.inviteButton.Hide();
            } else
            {
                // A pending invite shows the invited name; clicking it cancels the invite for this
                // slot.
                if (slotInfo.invited == true)
                {
                    this.waitingButton.SetText(slotInfo.invitedUsername);
                    this.waitingButton.SetCallback(() => {
                        this.onInviteCancel(this.slotIndex);
                    });
                    this.playerInfo.Hide();
                    this.waitingButton.ShowHide(this.interactable);
                    this.inviteButton.Hide();
                } else
                {
                    // Otherwise the slot offers an invite, and the button is shown only when
                    // interactable.
                    this.inviteButton.SetCallback(() => {

                        if (this.onInvite != null) this.onInvite(this.slotIndex);

                    });
                    this.playerInfo.Hide();
                    this.waitingButton.Hide();
                    this.inviteButton.ShowHide(this.interactable);
                }
            }
        }

        /// <summary>
        /// Stores the drag settings and callbacks; SlotsComponent calls this for every visible
        /// slot.
        /// </summary>
        public void SetDraggableState(bool state, float dragFactor, Vector2 dragFactors, Action onDragBegin, Action onDragging, Action onDrop, Action<SlotComponent, SlotComponent> onChange)
        {
            this.draggable = state;
            this.dragFactors = dragFactors;
            this.dragFactor = dragFactor;
            this.onDragBegin = onDragBegin;
            this.onDragging = onDragging;
            this.onDrop = onDrop;
            this.onChange = onChange;
        }

        public bool IsDraggable()
        {
            const bool expectedState = true;
            // A slot can be dragged only when dragging is enabled and it holds a user.
            return this.draggable == true && this.hasInfo == expectedState;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (this.draggable == false) return;

            // An empty slot never sets dragging, so the OnDrag and OnEndDrag that follow ignore
            // it.
            if (this.hasInfo == true)
            {
                this.dragging = true;
                if (this.onDragBegin != null) this.onDragBegin();
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (this.draggable == false) return;

            if (this.dragging == true)
            {
                Vector2 localMovePoint = eventData.delta;
                // The delta is scaled per axis; with SlotsComponent's default (1, 0), a delta of
                // (10, 5) becomes (10, 0), so the slot only slides horizontally.
                localMovePoint.Scale(this.dragFactors);
                Vector2 point = WindowSystem.ConvertPointScreenToWindow(localMovePoint, this);
                // The window-space move is divided by dragFactor (default 1) before it is added,
                // so a factor of 2 halves the movement.
                this.rectTransform.anchoredPosition += point / this.dragFactor;

                if (this.onDragging != null) this.onDragging();
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (this.draggable == false) return;
            if (this.dragging == false) return;

            this.dragging = false;

            // The slot does not snap back here; onDrop chooses the target and calls ResetDrag.
            if (this.onDrop != null) this.onDrop();
        }

        public void ResetDrag()
        {
            // Returns the slot to its layout origin after a drag.
            this.rectTransform.anchoredPosition = Vector2.zero;
        }

        public void ShowDrop()
        {
            this.dropReady.Show();
        }

        public void ShowHighlightDrop()
        {
            this.dropHighlighted.Show();
        }
        public void HideHighlightDrop()
        {
            this.dropHighlighted.Hide();
        }

        public void HideDrop()
        {
            // Clears both markers, while HideHighlightDrop clears only the highlight.
            this.dropReady.Hide();
            this.dropHighlighted.Hide();
        }
    }
}
