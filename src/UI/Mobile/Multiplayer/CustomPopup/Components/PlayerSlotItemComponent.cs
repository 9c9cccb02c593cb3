/*
 * One row of the room's slot list. It shows whether the slot is empty, occupied or inviting, along
 * with the map player's flag and the ready markers; editable rows also handle taps and vertical
 * drags. A tap on an empty slot invites. A tap on an occupied slot reveals a cancel button for a
 * few seconds, and a second tap then fires onCancel. Dragging moves the row along y only, clamped
 * to the container bounds given to InitDragging. It reports each move through onDrag and snaps
 * back on release before calling onDragEnd, and the parent list compares row bounds through
 * Contains to decide swaps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.Multiplayer.MapsChooser;
using System.Linq;


namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components
{
    public class PlayerSlotItemComponent : ButtonComponent, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public WindowComponent container;
        public WindowComponent emptyContainer;
        public WindowComponent userInfoContainer;
        public WindowComponent invitingContainer;
        public WindowComponent backReadyContainer;
        public WindowComponent notReadyContainer;
        public WindowComponent readyContainer;

        public LinkerComponent avatarLinker;
        private ProfileAvatarComponent avatar;

        public TextComponent username;

        public WindowComponent backCancelContainer;
        public WindowComponent cancelButton;

        public ImageComponent flag;

        public WindowComponent hovered;

        public ProgressComponent progress;

        /// <summary>
        /// Set by SetInfo and read by OnBeginDrag, so SetInfo must run before any drag.
        /// </summary>
        private CustomGameManager.Room.Slot slotItem;
        private System.Action onInvite;
        private System.Action onCancel;
        private System.Action onDrag;
        private System.Action onDragEnd;

        /// <summary>
        /// True only between the start and end of a drag of an occupied slot; the empty-slot tap
        /// handler checks it.
        /// </summary>
        private bool dragging = false;
        private Vector2 draggingStartPosition;

        /// <summary>
        /// Both bounds are relative to draggingContainer, so comparing them is meaningful. bounds
        /// is refreshed only in InitDragging and on every drag frame.
        /// </summary>
        private Bounds containerBounds;
        private Bounds bounds;
        private Transform draggingContainer;

        /// <summary>
        /// Mirrors the editable flag passed to SetInfo; all three drag handlers return early when
        /// it is false.
        /// </summary>
        private bool draggable = false;

        public void InitDragging(Transform draggingContainer, Bounds containerBounds)
        {
            this.draggingContainer = draggingContainer;
            this.containerBounds = containerBounds;

            var delegatedObject = this.GetRectTransform();
            this.bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(
                this.draggingContainer,
                delegatedObject
            );
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!this.draggable)
                return;

            // Empty slots never enter the dragging state.
            if (!slotItem.IsEmpty())
            {
                var delegatedObject = this.GetRectTransform();
                this.draggingStartPosition = delegatedObject.anchoredPosition;
                this.dragging = true;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!this.draggable)
                return;

            if (this.dragging)
            {
                //move the UI element by screendelta 
                var pt = WindowSystem.ConvertPointScreenToWindow(eventData.delta, this);
                // Horizontal movement is discarded, so the row slides vertically only.
                pt.x = 0f;

                var delegatedObject = this.GetRectTransform();
                delegatedObject.anchoredPosition += pt;

                //check if there's some space to move the object 
                //checking top y
                this.bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(
                    this.draggingContainer,
                    delegatedObject
                );

                {
                    // If the row's bottom is below the container's bottom, y is negative and
                    // Vector2.down * y pushes the row up. For example, a row bottom of -510
                    // against a container bottom of -500 gives y = -10, which moves the row up by
                    // 10.
                    var y = this.bounds.min.y - this.containerBounds.min.y;
                    if (y < 0)
                    {
                        delegatedObject.anchoredPosition += Vector2.down * y;
                    }
                }

                {
                    // Mirror check for the top: a row top 10 above the container top gives y =
                    // -10, and Vector2.up * y moves the row down by 10.
                    var y = this.containerBounds.max.y - this.bounds.max.y;
                    if (y < 0)
                    {
                        delegatedObject.anchoredPosition += Vector2.up * y;
                    }
                }

                {
                    if (this.onDrag != null)
                    {
                        this.onDrag();
                    }
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!this.draggable)
                return;

            if (this.dragging)
            {
                var delegatedObject = this.GetRectTransform();
                // The row always returns to where the drag began; any reordering is left to the
                // onDragEnd handler. bounds is not recomputed here, so it still reflects the last
                // drag position.
                delegatedObject.anchoredPosition = this.draggingStartPosition;

                if (this.onDragEnd != null)
                {
                    this.onDragEnd();
                }
            }

            // Reset unconditionally so an empty-slot tap after a drag attempt is not blocked.
            this.dragging = false;
        }

        /// <summary>
        /// True when the other row's centre lies inside this row's bounds; rows that were not
        /// dragged use the bounds from InitDragging.
        /// </summary>
        public bool Contains(PlayerSlotItemComponent other)
        {
            return this.bounds.Contains(other.bounds.center);
        }

        public void ShowHovered()
        {
            this.hovered.Show();
        }

        public void HideHovered()
        {
            this.hovered.Hide();
        }

        public void SetShowHide(bool state)
        {
            this.container.ShowHide(state == true);
            this.emptyContainer.ShowHide(!state);
        }

        public void SetInfo(MapBaseInfo mapInfo, CustomGameManager.Room.Slot slotItem, int index, bool editable)
        {
            this.slotItem = slotItem;

            this.avatarLinker.Get(out avatar);

            // Name and avatar are set from userInfo only when it is present; the inviting branch
            // below can overwrite them.
            if (slotItem.userInfo != null)
            {
                this.username.SetText(slotItem.userInfo.name);
                this.avatar.SetInfo(slotItem.userInfo.avatarIndex, slotItem.userInfo.avatarBorderIndex);
            }

            var isEmpty = slotItem.IsEmpty();
            this.emptyContainer.ShowHide(isEmpty == true);
            this.userInfoContainer.ShowHide(!isEmpty);

            // index must be within the map's player list; each slot takes its flag from the player
            // at the same position.
            var playerInfo = mapInfo.GetPlayers()[index];
            this.flag.SetImage(playerInfo.player.flag);

            if (slotItem.IsInviting())
            {
                this.username.SetText(slotItem.invitedUsername);
                this.avatar.SetInfo(slotItem.invitedAvatarIndex, slotItem.invitedAvatarBorderIndex);

                this.invitingContainer.Show();
                this.notReadyContainer.Hide();

                this.progress.Show();
                // The progress bar polls this function. It divides the remaining invitation
                // lifetime by 30, so 15 gives 0.5.
                this.progress.SetValue(()=>
                {
                    return slotItem.invitationLifetime / 30f;
                },
                animated: false);
            }

            else
            {
                this.progress.Hide();

                this.invitingContainer.Hide();

                this.SetReadyState(slotItem.isReady);
            }

            // Callbacks are cleared before rebinding so a row that is no longer editable has no
            // tap handler.
            this.RemoveAllCallbacks();
            if (editable)
            {
                this.ApplyCallbacks();
            }

            this.draggable = editable;
        }

        /// <summary>
        /// Chooses the tap behaviour from the slot's current state: invite when empty, reveal the
        /// cancel button when occupied.
        /// </summary>
        private void ApplyCallbacks()
        {
            if (this.slotItem.IsEmpty())
            {
                this.SetCallback(() =>
                {
                    if (!this.dragging)  //bogus fix for tap issue
                    {
                        if (this.onInvite != null)
                        {
                            this.onInvite();
                        }
                    }
                });
            }
            else
            {
                this.SetCallback(() =>
                {
                    this.ShowRemoveButton();
                });
            }
        }

        /// <summary>
        /// Pending tweens on this row are removed first, so a repeated tap restarts the timer
        /// instead of adding a second one. While the cancel UI is up, a tap fires onCancel. When
        /// the time elapses or the tween is cancelled, hideFunc hides the cancel UI and restores
        /// the normal tap via ApplyCallbacks.
        /// </summary>
        public void ShowRemoveButton(float time = 5f)
        {
            global::TweenerGlobal.instance.removeTweens(this);

            this.backCancelContainer.Show();
            this.cancelButton.Show();

            this.SetCallback(() =>
            {
                global::TweenerGlobal.instance.removeTweens(this);

                if (this.onCancel != null)
                {
                    this.onCancel();
                }
            });

            var hideFunc = new System.Action(() =>
            {
                this.backCancelContainer.Hide();
                this.cancelButton.Hide();

                this.ApplyCallbacks();
            });

            // A tween on this row with the given duration serves as the timer; tagging it with
            // this lets removeTweens find it.
            global::TweenerGlobal.instance.addTween(this, time, 0, 0)
            .tag(this)
            .onCancel(hideFunc)
            .onComplete(hideFunc);
        }

        public void SetCallbacks(System.Action onInvite, System.Action onCancel, System.Action onDrag, System.Action onDragEnd)
        {
            this.onDrag = onDrag;
            this.onDragEnd = onDragEnd;

            this.onInvite = onInvite;
            this.onCancel = onCancel;
        }

        /// <summary>
        /// Ready shows both the ready marker and its backing; not ready shows only the not-ready
        /// marker.
        /// </summary>
        public void SetReadyState(bool state)
        {
            this.notReadyContainer.ShowHide(!state);

            this.readyContainer.ShowHide(state == true);
            this.backReadyContainer.ShowHide(state == true);
        }
    }
}
