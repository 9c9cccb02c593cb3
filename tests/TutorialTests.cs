using System;
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.UI.Functions.RateUs.RateUs;
using BRINOLIO.UI.Functions.RateUs.RateUs.Components;
using BRINOLIO.UI.Functions.RateUs.Store;
using BRINOLIO.UI.GameplayTutorial.CatchNeutral;
using BRINOLIO.UI.GameplayTutorial.SingleSelection;
using BRINOLIO.UI.GameplayTutorial.UnitsGo;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using BRINOLIO.UI.Mobile.Multiplayer.EndMatch;
using BRINOLIO.UI.Mobile.Multiplayer.Roulette;
using BRINOLIO.UI.Other.FullscreenVideo;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    /// <summary>J4: the first start, from the loader window with a new guest.</summary>
    [Collection(GameHarness.Collection)]
    public class TutorialTests
    {
        /// <summary>
        /// A new guest's login routes to the first-start map (FirstStartInfo) as a campaign battle;
        /// its tutorial (MapTutorialModule's windows for this platform) asks first to select a
        /// house: a click elsewhere on the map leaves it waiting, a click on the player's house
        /// moves it to the next step (send units), and sending units to the neutral house (a
        /// right click there) to the one after (catch it).
        /// </summary>
        [Fact]
        public void FirstStartTutorialAdvancesWhenThePlayerSelectsTheHouseThenSendsUnits()
        {
            var game = ClientSession.NewRun("tutorial-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            var earlier = Battle.current;
            game.ShowStart(GameHarness.GameStart);
            Assert.True(BattleRun.RunUntil(() => Battle.current != earlier && WindowSystem.FindOpened<SingleSelectionScreen>() != null, 30), "no tutorial step: " + GameHarness.Screen());
            var battle = Battle.current;
            Assert.Equal(FirstStartManager.GetFirstMapId(), battle.map.mapId);
            Assert.True(CampaignManager.IsActive());
            var me = battle.players.me;
            var home = BattleRun.PointsOf(battle, me).Single();
            var neutral = battle.gameplay.points.Single(p => p.GetOwner().info.isNeutral);

            BattleRun.Click(battle, neutral, PointerEventData.InputButton.Left);
            BattleRun.RunUntil(() => false, 0.5);
            Assert.NotNull(WindowSystem.FindOpened<SingleSelectionScreen>());

            BattleRun.Click(battle, home, PointerEventData.InputButton.Left);
            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<UnitsGoScreen>() != null, 5), "step 1 did not advance: " + GameHarness.Screen());
            Assert.Null(WindowSystem.FindOpened<SingleSelectionScreen>());

            BattleRun.Click(battle, neutral, PointerEventData.InputButton.Right);
            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<CatchNeutralScreen>() != null, 5), "step 2 did not advance: " + GameHarness.Screen());
            Assert.Contains(battle.units.groups, g => g.owner == me && g.toPoint == neutral);
            Assert.DoesNotContain(game.Errors(), e => !e.StartsWith("StoreService"));
        }

        /// <summary>
        /// Test variant A's battle button starts the third first-start mission, StoneBridge (2002),
        /// once 3001 and 2001 are won. Won, its end screen's Continue first asks to rate the game
        /// (the rate-us data's mission); No ends that flow function through its result window, and
        /// the end screen goes on to the main menu.
        /// </summary>
        [Fact]
        public void StoneBridgeWonAsksToRateAndNoLeadsToTheMainMenu()
        {
            var game = StoneBridgeWonToRateUs();
            Assert.True(Button(Shown<RateUsScreen>()).TryClick());
            Assert.True(game.RunUntilShown<MainMenuScreen>(30f), "no main menu: " + GameHarness.Screen());
        }

        /// <summary>
        /// The rate-us prompt's Yes takes a click once a star is picked; four stars go on to the
        /// store's prompt (three or fewer to the mail), and the answer is kept for the data's
        /// version, so the prompt is not asked again.
        /// </summary>
        [Fact]
        public void FourStarsAndYesGoToTheStoresPromptAndTheAnswerIsKept()
        {
            var game = StoneBridgeWonToRateUs();
            var rateUs = Shown<RateUsScreen>();
            var yes = (ButtonComponent)typeof(RateUsScreen).GetField("buttonYes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(rateUs);
            Assert.False(yes.TryClick());
            var stars = rateUs.GetComponentInChildren<StarsComponent>();
            Assert.True(stars.buttons[3].Get<StarComponent>().TryClick());
            Assert.Equal(4, stars.GetStars());
            Assert.True(yes.TryClick());

            Assert.True(BattleRun.RunUntil(() => Shown<StoreScreen>() != null, 5), "no store prompt: " + GameHarness.Screen());
            var version = UnityEngine.UI.Windows.Plugins.GameData.GameDataSystem.Get(new UnityEngine.UI.Windows.Plugins.GameData.GDInt("RateUs|Version"));
            Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("Temp.RateUs." + version + ".Answer", 0));
            Assert.True(Button(Shown<StoreScreen>()).TryClick());
            Assert.True(game.RunUntilShown<MainMenuScreen>(30f), "no main menu: " + GameHarness.Screen());
        }

        /// <summary>StoneBridge (2002) won: the fullscreen video shows the map's outro movie (movieOnEnd).</summary>
        [Fact]
        public void StoneBridgeWonShowsItsOutroMovie()
        {
            MainMenuRun.Start(u => { u.testVariant = 1; u.campaign[3001] = 1; u.campaign[2001] = 1; }, 3001, 2001);
            var earlier = Battle.current;
            MainMenuRun.Item<MpRatingComponent>().DoBattle();
            var battle = BattleRun.Started(earlier);
            battle.gameMod.DefeatEnemies(battle.players.me, Battle.Results.DefeatStatus.Surrender);

            Assert.True(BattleRun.RunUntil(() => Shown<FullscreenVideoScreen>() != null, 20), "no outro movie: " + GameHarness.Screen());
            var image = Shown<FullscreenVideoScreen>().GetComponentsForListing().OfType<ImageComponent>().Single();
            Assert.Same(battle.map.preferences.movieOnEnd.movie.Load<UnityEngine.Sprite>(), image.GetSprite());
        }

        /// <summary>StoneBridge (2002) won from the main menu, through the roulette and the end screen to the rate-us prompt.</summary>
        static GameHarness StoneBridgeWonToRateUs()
        {
            var game = MainMenuRun.Start(u => { u.testVariant = 1; u.campaign[3001] = 1; u.campaign[2001] = 1; }, 3001, 2001);
            var earlier = Battle.current;
            MainMenuRun.Item<MpRatingComponent>().DoBattle();
            var battle = BattleRun.Started(earlier);
            Assert.Equal(2002, battle.map.mapId);
            battle.gameMod.DefeatEnemies(battle.players.me, Battle.Results.DefeatStatus.Surrender);

            Assert.True(BattleRun.RunUntil(() => Shown<RouletteScreen>() != null && Button(Shown<RouletteScreen>()) != null, 20), "no roulette close: " + GameHarness.Screen());
            Assert.True(Button(Shown<RouletteScreen>()).TryClick());
            Assert.True(Button(Shown<EndMatchScreen>()).TryClick());
            Assert.True(BattleRun.RunUntil(() => Shown<RateUsScreen>() != null, 5), "no rate-us prompt: " + GameHarness.Screen());
            return game;
        }

        static T Shown<T>() where T : WindowBase => WindowSystem.FindOpened<T>() is T w && w.GetState() == WindowObjectState.Shown ? w : null;

        /// <summary>The window's first visible plain button (the roulette's close, the end screen's Continue, the rate-us and store prompts' No).</summary>
        static ButtonComponent Button(WindowBase w) => w?.GetComponentsForListing().OfType<ButtonComponent>().FirstOrDefault(b => b.GetType() == typeof(ButtonComponent) && b.IsVisible());
    }
}
