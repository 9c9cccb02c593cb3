using System;
using System.Linq;
using BRINOLIO.Functions.ShopFunction.Shop.Components;
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using BRINOLIO.TvOS.Common;
using BRINOLIO.TvOS.Main.Components;
using BRINOLIO.UI.Functions.AreYouSureFunction.AreYouSure;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser;
using BRINOLIO.UI.TvOS.Main;
using BRINOLIO.UI.TvOS.Multiplayer.Arena.ArenaInfo;
using BRINOLIO.UI.TvOS.Multiplayer.MultiplayerTypeChooser;
using BRINOLIO.UI.TvOS.Single.CampaignGrid;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using Xunit;
using ServerState = ServerStandIn.State;

namespace Game.Tests
{
    // The game as its Android build runs it: LoginScreen routes Android to the TV main screen
    // (single player, multiplayer, shop, settings), whose multiplayer opens the type chooser
    // (rating, custom, arena by their order in its data).
    [Collection(GameHarness.Collection)]
    public class TvMenuTests
    {
        static GameHarness ToTvMain(Action<ServerStandIn.User> serverProfile = null)
        {
            var duid = "tv-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var game = MainMenuRun.NewRun(duid, serverProfile);
            EngineLoop.buildPlatform = RuntimePlatform.Android;
            game.ShowStart(GameHarness.GameStart);
            game.WaitShown<MainScreen>(60f);
            Assert.Null(WindowSystem.FindOpened<MainMenuScreen>());
            return game;
        }

        static MultiplayerTypeChooserScreen ToChooser(GameHarness game)
        {
            var menu = WindowSystem.FindOpened<MainScreen>().GetComponentsInChildren<MainMenuComponent>(true).Single();
            game.Click(menu.multiplayer);
            return game.WaitShown<MultiplayerTypeChooserScreen>();
        }

        static void ClickItem(GameHarness game, WindowBase window, string caption)
        {
            var item = window.GetComponentsInChildren<GridItemComponent>(true).FirstOrDefault(x => x.IsVisible() && x.GetText() == caption);
            Assert.True(item != null, "no item " + caption + ": " + window.GetListing(true));
            game.Click(item);
        }

        [Fact]
        public void AnAndroidBuildStartsAtTheTvMainScreenWhoseMultiplayerLeadsToTheArena()
        {
            var game = ToTvMain();
            var chooser = ToChooser(game);
            ClickItem(game, chooser, "Arena");
            game.WaitShown<ArenaInfoScreen>();
            game.NoExceptions();
        }

        // The shop (ShopScreen over the menu) ends its load with the server's products (market/shop)
        // listed, one ShopItemComponent a product.
        [Fact]
        public void TheTvShopListsTheServersProducts()
        {
            var game = ToTvMain();
            game.Click(WindowSystem.FindOpened<MainScreen>().GetComponentsInChildren<MainMenuComponent>(true).Single().shop);
            var listed = game.WaitShown<ShopScreen>().GetComponentsInChildren<ShopItemComponent>(true).Count(x => x.IsVisible());
            var data = MainMenuRun.Data.shop;
            Assert.Equal(data.gemsItems.Length + data.campaignItems.Length + data.avatarBorders.Length + data.starterPacks.Length, listed);
            game.NoExceptions();
        }

        // Go without energy charges it (EnergyPanelComponent.Charge): the shop opens with the
        // energy and dynamic offers, and its load ends with the products shown.
        [Fact]
        public void GoWithoutEnergyOpensTheShopWhoseLoadEnds()
        {
            var game = ToTvMain(u => u.energy = 0);
            ClickItem(game, ToChooser(game), "Rating match");
            var screen = game.WaitShown<HeroChooserScreen>();
            game.Click(screen.GetComponentsInChildren<GoButtonComponent>(true).Single());
            var shop = game.WaitShown<ShopScreen>().GetComponentsInChildren<ShopComponent>(true).Single();
            game.Run(2f);
            Assert.True(shop.container.IsVisible());
            game.NoExceptions();
        }

        // A TV remote (the keyboard's arrows, Return, Escape): the screens' console keys select the
        // default element, select clicks it and back goes back, once (the console keys' back, not
        // the window framework's back key as well), round trip after round trip.
        [Fact]
        public void TheRemoteSelectsAndOneBackGoesBackOnce()
        {
            var game = ToTvMain();
            Rewired.Remote.Connect();
            game.Run(0.5f);
            var menu = WindowSystem.FindOpened<MainScreen>().GetComponentsInChildren<MainMenuComponent>(true).Single();
            Assert.Same(menu.singleplayer, WindowSystemInput.GetSelected());
            for (int i = 0; i < 2; ++i)
            {
                Tap(game, KeyCode.Return);
                game.WaitShown<CampaignGridScreen>();
                Tap(game, KeyCode.Escape);
                game.WaitShown<MainScreen>();
            }
            game.Run(1f);
            Assert.Single(GameHarness.Windows().OfType<MainScreen>());
            game.NoExceptions();
        }

        // InfoScreen shown as not closeable: the console keys' select (the remote's Return) and the
        // back key (Escape) leave it up.
        [Fact]
        public void ANotCloseableMessageStaysUpOnTheRemotesSelectAndBack()
        {
            var game = ToTvMain();
            Rewired.Remote.Connect();
            WindowSystem.Show<InfoScreen>(x => x.OnParametersPass(false, MessageType.Info, new LocalizationKey { key = "InfoScreen|OK" }));
            var info = game.WaitShown<InfoScreen>();
            Tap(game, KeyCode.Return);
            Assert.True(info.IsVisible());
            Tap(game, KeyCode.Escape);
            Assert.True(info.IsVisible());
            game.NoExceptions();
        }

        static void Tap(GameHarness game, KeyCode key)
        {
            UnityEngine.Input.TapKey(key);
            game.Run(0.3f);
        }

        // HeroChooserScreen.OnHeroChanged: a hero the player has not unlocked hides Go and shows
        // the gold lock with its price; buying it (the new guest's gold suffices) brings Go back.
        // The next hero then costs more than the gold left: the server refuses, and the lock asks
        // (AreYouSureScreen) whether to go to the campaign; the remote's back and select answer.
        [Fact]
        public void ALockedHeroInTheTvHeroChooserIsBoughtAndOneTooDearOffersTheCampaign()
        {
            var game = ToTvMain();
            Rewired.Remote.Connect();
            ClickItem(game, ToChooser(game), "Rating match");
            var screen = game.WaitShown<HeroChooserScreen>();
            var go = screen.GetComponentsInChildren<GoButtonComponent>(true).Single();
            var locked = screen.GetComponentsInChildren<GoldLockComponent>(true).Single();
            Assert.True(go.IsVisible());

            // The second of the server's heroes, locked for a new guest (v/db/heroes).
            var slot = screen.GetComponentsInChildren<HeroesGridComponent>(true).Single().slots.Single(x => x.GetInfo() != null && x.GetInfo().clientId == 2);
            game.Click(slot.GetButton());
            Assert.False(go.IsVisible());
            Assert.True(locked.IsVisible());
            Assert.Equal(slot.GetInfo().cost.Get().ToString(), locked.costValue.GetText());

            game.Click(locked.buyButton, 3f);
            Assert.True(go.IsVisible());
            Assert.False(locked.IsVisible());

            game.Click(screen.GetComponentsInChildren<HeroesGridComponent>(true).Single().slots.Single(x => x.GetInfo() != null && x.GetInfo().clientId == 3).GetButton());
            game.Click(locked.buyButton, 3f);
            Assert.Contains("Go to the campaign?", game.WaitShown<AreYouSureScreen>().GetListing());
            Tap(game, KeyCode.Escape);
            Assert.False(MainMenuRun.IsShown<AreYouSureScreen>());
            game.Click(locked.buyButton, 3f);
            game.WaitShown<AreYouSureScreen>();
            Tap(game, KeyCode.Return);
            game.WaitShown<CampaignGridScreen>();
            game.NoExceptions();
        }
    }
}
