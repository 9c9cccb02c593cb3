/*
 * Shows one player in a replay row: avatar, team flag, name and a winner marker. Pressing the row
 * opens that user's profile popup. The avatar comes from a linker in OnInit, so OnInit must run
 * before SetInfo. The flag comes from the map's player entry whose colour matches the player's
 * colour in that battle.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using HistoryItem = BRINOLIO.ServerApi.HistoryListTO.HistoryItem;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.Profile.ProfilePopup;
using BRINOLIO.UI.Mobile.Profile;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Services.ChatService.Containers;

namespace BRINOLIO.UI.Mobile.Profile.Replays.Components
{
    public class ReplaysItemPlayerComponent : ButtonComponent
    {
        public LinkerComponent avatarLinker;

        private ProfileAvatarComponent avatar;
        public ImageComponent winner;
        public ImageComponent flag;
        public TextComponent username;

        public override void OnInit()
        {
            base.OnInit();

            // The avatar is resolved once here. SetInfo relies on it being set.
            avatarLinker.Get(out this.avatar);
        }

        public void SetInfo(int mapId, HistoryItem.Player playerItem)
        {
            MapBaseInfo mapInfo = MapsManager.instance.LoadMap(mapId);

            avatar.SetInfo(playerItem.userInfo.avatarIndex, playerItem.userInfo.avatarBorderIndex);
            // The map is loaded again by id, and the flag is taken from the map slot matching this
            // player's colour.
            flag.SetImage(mapInfo.GetPlayerByColor(playerItem.playerInfo.GetColor()).player.flag);
            username.SetText(playerItem.userInfo.name);
            winner.ShowHide(playerItem.win);

            // The callback captures this playerItem, so a reused row always opens the player it
            // last showed.
            SetCallback(() =>
            {
                DoClick(playerItem.userInfo);
            });
        }

        private void DoClick(UserInfoSocialBaseTO serverInfo)
        {
            Debug.Log("OPEN: " + serverInfo.userId);
            WindowSystem.Show<ProfilePopupScreen>((x) => { x.OnParametersPass(serverInfo); });
        }


    }
}
