/*
 * Shows one slot of the current custom room: the player's name and avatar, a flag picked by the
 * player's color, the hero's small icon and a ready marker. SetInfo records where the slot sits in
 * the room. IsReady then reads the ready state back from the room by that index instead of from
 * the slot object it was given, so it reflects later room changes.
 */
using BRINOLIO.Database;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching;
using BRINOLIO.User;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerCustomTabHero.Components {
    using BRINOLIO.Database.Managers;
    using BRINOLIO.Managers;
    using static BRINOLIO.Managers.CustomGameManager;
    using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
    using BRINOLIO.UI.Menu.Components;
    using UnityEngine.UI.Windows.Extensions;

    public class SlotComponent : WindowComponent {

        public ImageComponent flagIcon;
        public TextComponent userName;
        public ImageComponent heroIcon;
        public ImageComponent readyIcon;
        public LinkerComponent avatarLinker;

        private ProfileAvatarComponent avatar;

        int slotIndex;
        
        public void SetInfo(Room.Slot slotInfo, PlayerConnectionInfo info) {

            this.slotIndex = CustomGameManager.GetRoom().GetSlotIndex(slotInfo);
            
            var userInfo = slotInfo.userInfo;
            
            this.userName.SetText(userInfo.name);
            this.avatarLinker.Get<ProfileAvatarComponent>(ref this.avatar).SetInfo(info.user.avatarIndex, info.user.avatarBorderIndex);

            // Takes the first PlayerInfo whose color equals the connection's color; the flag comes
            // from that entry.
            var player = DatabaseManager.GetFilteredFirst<PlayerInfo>(x => x.color == info.info.GetColor());
            this.flagIcon.SetImage(player.flag);

            // The hero is looked up by client id and level together, so the icon matches the level
            // the slot's user has.
            var hero = HeroesManager.GetInfo(userInfo.hero.clientId, userInfo.hero.level);
            this.heroIcon.SetImage(hero.GetIcon(IconSize.Small));

            this.readyIcon.ShowHide(slotInfo.isReady);

        }
        
        public bool IsReady() {

            var room = CustomGameManager.GetRoom();
            var status = room.GetSlot(this.slotIndex);
            return status.isReady;

        }

    }

}
