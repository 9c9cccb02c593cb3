using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.UI.Mobile.Campaign.Campaign;
using BRINOLIO.UI.Mobile.Campaign.CampaignMapInfo;
using BRINOLIO.UI.Mobile.MainMenu.Components.Campaign;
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
        /// group's map (OldMill, then StoneBridge); OldMill opens its info screen, whose Go starts
        /// the campaign battle on that map with all its modules loaded.
        /// </summary>
        [Fact]
        public void TheCampaignScreenListsItsMapsAndOldMillStartsItsBattle()
        {
            var firstMaps = MainMenuRun.Data.chestRules.firstMaps;
            var game = MainMenuRun.Start(u => { foreach (var mapId in firstMaps) u.campaign[mapId] = 1; });
            var page = MainMenuRun.Item<CampaignComponent>();
            Assert.Equal(new[] { 1, 2 }, CampaignManager.GetCampaignMapInfoGroups().Select(g => g.groupId));
            Assert.Equal("1/4", page.items.Single(x => x.groupId == 1).item.progressValue.GetText());
            Assert.Equal("2/8", page.items.Single(x => x.groupId == 2).item.progressValue.GetText());

            game.Click(page.items.Single(x => x.groupId == 2).item, 5f);
            var screen = game.WaitShown<CampaignScreen>();
            Assert.Contains("\"Border Marches\"", screen.GetListing(true));
            Assert.Equal(new[] { 2001, 2002 }, screen.map.points.Select(p => p.map.mapId));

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
    }
}
