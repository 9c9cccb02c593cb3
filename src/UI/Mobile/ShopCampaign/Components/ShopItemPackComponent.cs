/*
 * Pack tile: the base shop tile plus caption and description fields, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Mobile.ShopCampaign.Components {
    public class ShopItemPackComponent : ShopItemComponent {

        public TextComponent caption;
        public TextComponent description;

    }

}
