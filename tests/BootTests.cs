using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.EditorTools.Console;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using UnityEngine;
using UnityEngine.UI.Windows;
using Xunit;
using MenuTabs = BRINOLIO.UI.Mobile.MainMenu.Components.TabsComponent;

namespace Game.Tests
{
    /// <summary>
    /// The start as the player program joins it: MainLoaderScreen on the engine stand-in, the
    /// game's data from src/Resources, the server stand-in in this process.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class BootTests
    {
        /// <summary>
        /// GameManager.Setup, the three start phases, the server check and guest login, then the
        /// main menu that LoginScreen routes to once the first-start maps are completed (a device
        /// whose local profile holds them, saved as the game saves it), and a tab click.
        /// </summary>
        [Fact]
        public void BootsToTheMainMenuWithAGuestAndATabClickOpensThatTab()
        {
            var game = GameHarness.Reset(withServer: true);
            game.SaveFirstStartCompleted();
            game.ShowStart(GameHarness.GameStart);

            Assert.True(game.RunUntilShown<MainMenuScreen>(60f),
                "no main menu; shown: " + GameHarness.Screen() + "\nerrors:\n" + string.Join("\n", game.Errors().Take(5)));
            foreach (var phase in new[] { "[ Initialize ] Loaded in", "[ InitializeLate ] Loaded in", "[ InitializeAfterAuth ] Loaded in", "MainLoader: CheckServer. Error: False", "LoginScreen: AuthGuest. Error: False" })
                Assert.True(game.Logged(phase), "not logged: " + phase);
            var platform = SocialUtils.GetActive();
            Assert.False(platform.offlineMode);
            Assert.True(platform.GetLocalProfile().serverUserId > 0);

            var menu = WindowSystem.FindOpened<MainMenuScreen>();
            var tabs = menu.GetLayoutComponent<MenuTabs>(LayoutTag.DEFAULT);
            var target = menu.campaignTabIndex;
            Assert.NotEqual(target, MainMenuScreen.currentTabIndex);
            Assert.True(tabs.items[target].GetButton().TryClick());
            game.Run(1f);
            Assert.Equal(target, MainMenuScreen.currentTabIndex);
            Assert.Equal(target, menu.carouselComponent.GetCurrentIndex());
        }

        /// <summary>
        /// With no server the boot takes the offline path and stops where its code has no cache
        /// or rule (CraftManager's v/db/chests: "Connection error."); the developer console runs
        /// after the first start phase: a command that runs, an unknown one, and an Admin command
        /// refused for a profile the server never flagged Admin.
        /// </summary>
        [Fact]
        public void ConsoleRunsCommandsAndRefusesAdminCommandsOnTheOfflinePath()
        {
            var game = GameHarness.Start(withServer: false);
            Assert.True(game.RunUntil(() => WindowSystem.FindOpened<InfoScreen>() != null, 30f), "no info screen; shown: " + GameHarness.Screen());
            Assert.True(SocialUtils.GetActive().offlineMode);
            Assert.Contains("Connection error.", GameHarness.Screen());

            var console = ConsoleManager.instance;
            console.OnCommand("productinfo version");
            console.OnCommand("nosuchgroup");
            console.OnCommand("cam setcomplete");
            game.Run(0.5f);
            var screen = WindowSystem.FindOpened<ConsoleScreen>(null, false);
            var lines = Enumerable.Range(0, screen.GetQueueCount()).Select(screen.GetQueueText).ToList();
            Assert.Contains(lines, x => x.Contains("Product version:") && x.Contains(BRINOLIO.ProductInfo.VERSION.ToString()));
            Assert.Contains(lines, x => x.Contains("Command not found: nosuchgroup"));
            Assert.Contains(lines, x => x.Contains("Access denied: cam setcomplete"));
        }
    }
}
