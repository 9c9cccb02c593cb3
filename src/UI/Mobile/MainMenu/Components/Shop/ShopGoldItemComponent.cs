/*
 * Shows one gold pack: icon and title from PurchasesManager by client id, the amount of gold, and
 * the price on a button resolved in OnInit. SetInfo and SetCallback both use that button, so
 * OnInit has to run first.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using System;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.Shop
{
    public class ShopGoldItemComponent : WindowComponent
    {
        // PARAMETERS
        public ImageComponent icon;
        public TextComponent value;
        public TextComponent description;
        public LinkerComponent buttonLinker;
        ButtonComponent button;
        public IconSize iconSize = IconSize.Normal;

        public override void OnInit()
        {
            base.OnInit();
            buttonLinker.Get(ref button);
        }

        public void SetInfo(ProfileShop.GoldItem data)
        {
            var shopInfo = PurchasesManager.GetInfo(data.clientId);
            // ICON
            icon.SetImage(shopInfo.GetIcon(iconSize));
            description.SetText(shopInfo.title);
            value.SetValue(data.gold);
            // The price goes on the button itself rather than into a text field of its own.
            button.SetValue(data.price);
        }

        public void SetCallback(Action callback)
        {
            button.SetCallback(callback);
        }
    }
}
