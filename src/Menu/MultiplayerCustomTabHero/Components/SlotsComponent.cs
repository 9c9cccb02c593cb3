/*
 * Builds one SlotComponent for each player in a connected group and reports whether every shown
 * slot is ready. SetInfo takes a pooled list, fills it with the group's players and pairs slot i
 * of the room with player i. OnDeinit returns the list held at that moment to the pool.
 */
using System.Collections.Generic;
using BRINOLIO.Managers;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows.Components;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;

namespace BRINOLIO.Menu.MultiplayerCustomTabHero.Components {

    public class SlotsComponent : ListComponent {

        List<PlayerConnectionInfo> players;

        public override void OnDeinit(System.Action callback) {
            base.OnDeinit(callback);

            ME.ListPool<PlayerConnectionInfo>.Release(this.players);

        }

        public void SetInfo(ConnectedGroup group) {

            var count = group.playersCount;
            
            var room = CustomGameManager.GetRoom();
            // Each SetInfo call takes a fresh pooled list and overwrites this field.
            this.players = ME.ListPool<PlayerConnectionInfo>.Get();
            group.GetPlayers(this.players);
            
            // The item count comes from playersCount, and index is used both for room.GetSlot and
            // for the filled list, so both are expected to hold at least that many entries.
            this.SetItems<SlotComponent>(count, (item, index) => {
                
                var slot = room.GetSlot(index);
                item.ResetTransform(TransformEntity.PositionX | TransformEntity.PositionY | TransformEntity.AnchoredPosition);
                item.SetInfo(slot, this.players[index]);
                item.Show();
                
            });
            
        }

        public bool IsAllReady() {

            var isAllReady = true;
            // Stops at the first slot that is not ready. With no items the loop never runs and the
            // result is true.
            for (int i = 0; i < this.Count(); ++i) {

                var slot = this.GetItem<SlotComponent>(i);
                var isReady = slot.IsReady();
                if (isReady == false) {
                    isAllReady = false;
                    break;
                }

            }

            return isAllReady;

        }

    }

}
