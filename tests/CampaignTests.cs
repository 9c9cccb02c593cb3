using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.UI.Menu.PopupMenu;
using BRINOLIO.UI.Mobile.Campaign.Campaign;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo;
using BRINOLIO.UI.Mobile.MainMenu.Components.Campaign;
using BRINOLIO.UI.Mobile.ShopCampaign;
using BRINOLIO.UI.Mobile.ShopCampaign.Components;
using Xunit;

namespace Game.Tests
{
    /// <summary>The campaign from the mobile main menu's campaign page.</summary>
    [Collection(GameHarness.Collection)]
    public class CampaignTests
    {
        /// <summary>
        /// A returning player whose server holds the first-start maps (the server's campaign state,
        /// which the login takes over the device's equal one): the campaign page lists the data's
        /// groups with their stars; the Border Marches item opens the campaign screen with the
        /// group's map (OldMill, then StoneBridge); StoneBridge, behind the purchase, opens the
        /// campaign shop, whose buy is refused; OldMill opens its info screen, whose Go starts
        /// the campaign battle on that map with all its modules loaded.
        /// </summary>
        [Fact]
        public void TheCampaignScreenListsItsMapsAndOldMillStartsItsBattle()
        {
            var firstMaps = MainMenuRun.Data.chestRules.firstMaps;
            var game = MainMenuRun.Start(u => { foreach (var mapId in firstMaps) u.campaign[mapId] = 1; });
            var page = MainMenuRun.Item<CampaignComponent>();
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, CampaignManager.GetCampaignMapInfoGroups().Select(g => g.groupId));
            Assert.Equal("1/4", page.items.Single(x => x.groupId == 1).item.progressValue.GetText());
            Assert.Equal("2/8", page.items.Single(x => x.groupId == 2).item.progressValue.GetText());

            game.Click(page.items.Single(x => x.groupId == 2).item, 5f);
            var screen = game.WaitShown<CampaignScreen>();
            Assert.Contains("\"Border Marches\"", screen.GetListing(true));
            Assert.Equal(new[] { 2001, 2002 }, screen.map.points.Select(p => p.map.mapId));

            // StoneBridge is behind the group's purchase: it opens the campaign shop, which lists the
            // server's campaign products (the pack, then the episodes); billing refuses the buy, the
            // shop stays and the map stays locked.
            game.Click(screen.map.points[1].button, 1f);
            var shop = game.WaitShown<ShopCampaignScreen>();
            var row = shop.GetComponentInChildren<ShopCampaignComponent>();
            Assert.Equal(MainMenuRun.Data.shop.campaignItems.Select(p => p.id), PurchasesManager.GetProductsCampaign().Select(p => p.id));
            Assert.Equal(new[] { "Border Marches", "Grey Highlands", "Salt Marsh", "Emberfall" }, new[] { row.episode1, row.episode2, row.episode3, row.episode4 }.Select(e => e.caption.GetText()));
            game.Click(row.episode1, 3f);
            Assert.True(game.Logged("StoreService Purchase error: PurchasingUnavailable"));
            Assert.True(MainMenuRun.IsShown<ShopCampaignScreen>());
            Assert.False(CampaignManager.IsOpened(CampaignManager.GetCampaignMapInfoById(2), screen.map.points[1].map));
            game.Click((UnityEngine.UI.Windows.Components.ButtonComponent)typeof(ShopCampaignScreen).GetField("backButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(shop), 1f);

            game.Click(screen.map.points[0].button, 1f);
            var info = game.WaitShown<CampaignMapInfoScreen>();
            Assert.Contains("\"Old Mill\"", info.GetListing(true));
            var earlier = Battle.current;
            game.Click(info.goButton, 0f);
            var battle = BattleRun.Started(earlier);
            Assert.Equal(2001, battle.map.mapId);
            Assert.True(CampaignManager.IsActive());
            Assert.True(MainMenuRun.IsShown<GameplayScreen>());
            var map = battle.map;
            Assert.All(new object[] { map.audio, map.routes, map.points, map.destructibleObjects, map.zones, map.tutorial, map.bot, map.timeMod, map.environment }, Assert.NotNull);
            game.NoExceptions();
        }

        /// <summary>
        /// Escape in a campaign battle is the pad's Start key (the input manager's keyboard map): the
        /// HUD opens its menu; Escape on the menu closes it (its back action), the HUD stays.
        /// </summary>
        [Fact]
        public void EscapeInACampaignBattleOpensTheMenuAndEscapeClosesIt()
        {
            var firstMaps = MainMenuRun.Data.chestRules.firstMaps;
            var game = MainMenuRun.Start(u => { foreach (var mapId in firstMaps) u.campaign[mapId] = 1; });
            game.Click(MainMenuRun.Item<CampaignComponent>().items.Single(x => x.groupId == 2).item, 5f);
            game.Click(game.WaitShown<CampaignScreen>().map.points[0].button, 1f);
            var earlier = Battle.current;
            game.Click(game.WaitShown<CampaignMapInfoScreen>().goButton, 0f);
            BattleRun.Started(earlier);

            UnityEngine.Input.TapKey(UnityEngine.KeyCode.Escape);
            var menu = game.WaitShown<PopupMenuScreen>(1f);
            Assert.True(MainMenuRun.IsShown<HUDScreen>());
            UnityEngine.Input.TapKey(UnityEngine.KeyCode.Escape);
            game.Run(1f);
            Assert.NotEqual(UnityEngine.UI.Windows.WindowObjectState.Shown, menu.GetState());
            Assert.True(MainMenuRun.IsShown<HUDScreen>());
        }
    }
}
