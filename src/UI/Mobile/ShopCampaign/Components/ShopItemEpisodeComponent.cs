/*
 * Episode tile that adds the campaign map's image and title to the base shop tile, and replaces
 * its description with a coming-soon label when the episode is not yet available.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.Database;

namespace BRINOLIO.UI.Mobile.ShopCampaign.Components {

    public class ShopItemEpisodeComponent : ShopItemComponent {

        public ImageComponent icon;
        public TextComponent caption;
        public TextComponent description;
        public TextComponent comingSoon;

        public override void SetInfo(CampaignMapInfo campaignMapInfo, ProductTO product, bool comingSoon, bool bought, Action<bool> onResult) {

            base.SetInfo(campaignMapInfo, product, comingSoon, bought, onResult);

            // campaignMapInfo is read directly here, so episode tiles need a map, unlike the pack
            // tile.
            this.icon.SetImage(campaignMapInfo.image);
            this.caption.SetText(campaignMapInfo.title);

            this.description.ShowHide(comingSoon == false);
            var showed = true;
            this.comingSoon.ShowHide(comingSoon == showed);

        }

    }

}
