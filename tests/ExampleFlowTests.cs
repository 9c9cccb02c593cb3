using ExampleProject.UI.Gameplay.EndGame;
using ExampleProject.UI.Gameplay.GameplayHUD;
using ExampleProject.UI.Gameplay.GameplayView;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;
using ExampleMainMenu = ExampleProject.UI.Menu.MainMenu.MainMenuScreen;
using ExampleMainLoader = ExampleProject.UI.Other.MainLoader.MainLoaderScreen;

namespace Game.Tests
{
    /// <summary>The window framework's sample flow from its own start window, as `--example` starts it.</summary>
    [Collection(GameHarness.Collection)]
    public class ExampleFlowTests
    {
        [Fact]
        public void SampleFlowGoesFromTheLoaderThroughAGameToItsEndAndBackToTheStart()
        {
            // The sample flow runs without the game server, and its start window is named by the
            // loader's full type name.
            var game = GameHarness.Start(withServer: false, startWindow: typeof(ExampleMainLoader).FullName);
            Assert.True(game.RunUntilShown<ExampleMainMenu>(10f), "no main menu; shown: " + GameHarness.Screen());

            var menu = WindowSystem.FindOpened<ExampleMainMenu>();
            Assert.True(menu.GetLayoutComponent<ButtonComponent>((LayoutTag)6).TryClick());
            Assert.True(game.RunUntilShown<GameplayHUDScreen>(10f), "no HUD; shown: " + GameHarness.Screen());
            // The menu's button starts the game on the black side, and the menu must already be
            // closed by then.
            Assert.Equal(Side.Black, WindowSystem.FindOpened<GameplayViewScreen>().side);
            Assert.Null(WindowSystem.FindOpened<ExampleMainMenu>());

            var hud = WindowSystem.FindOpened<GameplayHUDScreen>();
            Assert.True(hud.GetLayoutComponent<ButtonComponent>((LayoutTag)0).TryClick());
            Assert.True(game.RunUntilShown<EndGameScreen>(10f), "no end screen; shown: " + GameHarness.Screen());

            Assert.True(WindowSystem.FindOpened<EndGameScreen>().GetLayoutComponent<ButtonComponent>((LayoutTag)0).TryClick());
            // Both must hold: the end screen has closed and the loader, the flow's start, is open
            // again.
            Assert.True(game.RunUntil(() => WindowSystem.FindOpened<EndGameScreen>() == null && WindowSystem.FindOpened<ExampleMainLoader>() != null, 10f),
                "not back at the start; shown: " + GameHarness.Screen());
            // Errors logged anywhere in the flow fail the test even when every window showed.
            Assert.Empty(game.Errors());
        }
    }
}
