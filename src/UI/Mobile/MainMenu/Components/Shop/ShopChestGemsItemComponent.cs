/*
 * Shows one chest offer bought with gems: the chest's icon and title, the ranges of gold and cards
 * it can hold, and its price on a linked button. OnInit must run before SetInfo or SetCallback,
 * since both use the button it resolves from buttonLinker.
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
    public class ShopChestGemsItemComponent : WindowComponent
    {
        // PARAMETERS
        public ImageComponent icon;
        public TextComponent caption;
        public TextComponent goldInside;
        public TextComponent cardsInside;
        public LinkerComponent buttonLinker;
        ButtonComponent button;
        public IconSize iconSize = IconSize.Normal;

        public override void OnInit()
        {
            base.OnInit();
            buttonLinker.Get(ref button);
        }

        public void SetInfo(ProfileShop.ChestItem data)
        {
            var chest = ChestsManager.GetItem(data.chestId);
            // ICON
            icon.SetImage(chest.GetIcon(iconSize));
            //LOCALIZATION
            caption.SetText(chest.title);
            var goldRange = CraftManager.GetChestGoldRange(data.chestId);
            // Index 2 puts the hyphen symbol between min and max, so a range of 10 to 20 reads 10,
            // hyphen, 20.
            goldInside.SetText(string.Format("{0}{2}{1}", goldRange.min, goldRange.max, TextComponent.GetHyphenSymbol()));
            var cardsRange = CraftManager.GetChestCardsRange(data.chestId);
            cardsInside.SetText(string.Format("{0}{2}{1}", cardsRange.min, cardsRange.max, TextComponent.GetHyphenSymbol()));
            button.SetValue(data.price);
        }

        public void SetCallback(Action callback)
        {
            // The caller decides what a tap does; this component only forwards it to the button.
            button.SetCallback(callback);
        }
    }
}
