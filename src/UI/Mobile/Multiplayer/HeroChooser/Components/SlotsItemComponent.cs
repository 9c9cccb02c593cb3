/*
 * Fills one player slot. The hero comes from the connected player at slotIndex, the name from the
 * room slot, the flag from the loaded map's player list at the same index, and the ready backdrop
 * from slot.isReady. slotIndex must be valid in all three lists.
 */
using static BRINOLIO.Database.Map.MapPlayersModule;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Multiplayer.HeroChooser.Components
{
    public class SlotsItemComponent : HeroInfoComponent
    {

        public ImageComponent flag;
        public TextComponent username;
        public ImageComponent backReady;

        public void SetInfo(CustomGameManager.Room room, int slotIndex, bool upgradeAvailable)
        {

            var heroTO = room.matchingResult.connectedPlayers[slotIndex].user.hero;
            this.SetInfo(HeroesManager.GetInfo(heroTO.clientId, heroTO.level), heroTO.level, upgradeAvailable);

            var slot = room.GetSlot(slotIndex);
            
            this.username.SetText(slot.userInfo.name);

            // The map is loaded by the room's map id on every call, and its player order is
            // assumed to match the slot order.
            var map = MapsManager.instance.LoadMap(id: room.matchingParameters.mapId);
            PlayerInfo info = map.GetPlayers()[slotIndex];
            this.flag.SetImage(info.player.flag);

            this.backReady.ShowHide(slot.isReady);
            
        }

    }

}
