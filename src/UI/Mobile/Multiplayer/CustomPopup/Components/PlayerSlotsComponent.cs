/*
 * Builds one PlayerSlotItemComponent per player of the room's matching result, stacked vertically.
 * It sizes its LayoutElement to fit the column and shows the co-op panel in COOP mode. In an
 * editable list, each row's invite and cancel are routed to the index-based callbacks from
 * SetCallbacks, and its drag events drive hover highlighting and slot switching. Nothing is laid
 * out until the room has a map id above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database.Map;
using BRINOLIO.UI.Menu.Components;


namespace BRINOLIO.UI.Mobile.Multiplayer.CustomPopup.Components
{
    public class PlayerSlotsComponent : ListComponent
    {
        public float itemHeight = 110f;
        public float itemMargin = 10f;

        private System.Action<int> onInvite;
        private System.Action<int> onCancel;
        private System.Action<int, int> onSwitchSlots;

        public LayoutElement layoutElement;
        public WindowComponent coopContainer;

        public void SetInfo(BRINOLIO.Managers.CustomGameManager.Room room, bool editable)
        {
            var mapId = room.matchingParameters.mapId;
            if(mapId > 0)
            {
                this.coopContainer.ShowHide(
                    room.matchingParameters.GetMode() == Mode.COOP
                );

                var slots = room.GetSlots();
                var mapInfo = BRINOLIO.Managers.MapsManager.instance.LoadMap(mapId, 
                    complexity: BRINOLIO.Managers.AIComplexity.Any);
                // The row count comes from the matching result, not from the matching parameters'
                // playersCount.
                var playersCount = room.matchingResult.players;

                this.SetItems<PlayerSlotItemComponent>(playersCount, (PlayerSlotItemComponent item, int index)=>
                {
                    var slotItem = slots[index];
                    var delegatedObject = item.GetRectTransform();

                    // Rows are placed top-down by index; with the defaults, index 2 sits at y =
                    // -(110 + 10) * 2 = -240.
                    delegatedObject.anchoredPosition = new UnityEngine.Vector2(0, -(this.itemHeight + this.itemMargin) * index);
                    item.SetShowHide(playersCount >= (index + 1));

                    if (editable)
                    {
                        item.SetCallbacks(
                            () =>
                            {
                                // Invoked without null checks, so SetCallbacks must have supplied
                                // non-null callbacks before a row is tapped.
                                this.onInvite(index);
                            },
                            () =>
                            {
                                this.onCancel(index);
                            },
                            () =>
                            {
                                this.OnDragItem(index);
                            },
                            () =>
                            {
                                this.OnDragEndItem(index);
                            }
                        );
                        // The container bounds are this list's rect relative to the parent, the
                        // same space InitDragging uses for each row, so the clamping compares like
                        // with like.
                        item.InitDragging(this.transform.parent, RectTransformUtility.CalculateRelativeRectTransformBounds(
                            this.transform.parent,
                            this.GetRectTransform()
                        ));
                    }

                    // A row is editable only in an editable list, and only when its slot is empty
                    // or belongs to a different server user. The local player's own slot therefore
                    // cannot be dragged or cancelled.
                    item.SetInfo(mapInfo, slotItem, index, editable && (slotItem.userInfo == null || slotItem.userInfo.id != BRINOLIO.Managers.SocialUtils.GetActive().GetLocalProfile(0).serverUserId));
                });

                // Height covers the rows plus the gaps between them. For 3 players that is 110 * 3
                // + 10 * 2 = 350.
                this.layoutElement.minHeight = (this.itemHeight * playersCount + this.itemMargin * (playersCount - 1));
                this.layoutElement.preferredHeight = this.layoutElement.minHeight;
            }
        }

        public void SetCallbacks(System.Action<int> onInvite, System.Action<int> onCancel, System.Action<int, int> onSwitchSlots)
        {
            this.onInvite = onInvite;
            this.onCancel = onCancel;

            this.onSwitchSlots = onSwitchSlots;
        }

        /// <summary>
        /// Clears every hover mark, then reports a switch from the dragged index to each other row
        /// that contains the dragged row's centre.
        /// </summary>
        private void OnDragEndItem(int index)
        {
            var item = this.GetItem<PlayerSlotItemComponent>(index);

            var itemCount = this.Count();
            for (int i = 0; i < itemCount; i++)
            {
                var otherItem = this.GetItem<PlayerSlotItemComponent>(i);
                otherItem.HideHovered();

                if (otherItem != item)
                {
                    // The dragged row's bounds still hold its last drag position, because
                    // OnEndDrag resets the anchored position without recomputing bounds.
                    if (otherItem.Contains(item))
                    {
                        if (this.onSwitchSlots != null)
                        {
                            this.onSwitchSlots(index, i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called on each drag frame. It highlights every other row that currently contains the
        /// dragged row's centre and unhighlights the rest.
        /// </summary>
        private void OnDragItem(int index)
        {
            var item = this.GetItem<PlayerSlotItemComponent>(index);

            var itemCount = this.Count();
            for (int i = 0; i < itemCount; i++)
            {
                var otherItem = this.GetItem<PlayerSlotItemComponent>(i);
                if (otherItem == item)
                    continue;

                if (otherItem.Contains(item))
                {
                    otherItem.ShowHovered();
                }
                else
                {
                    otherItem.HideHovered();
                }
            }
        }
    }
}
