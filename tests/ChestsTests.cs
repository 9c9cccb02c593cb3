using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Craft.Craft;
using BRINOLIO.UI.Mobile.Craft.HeroUpgraded;
using BRINOLIO.UI.Mobile.Craft.OpenChest;
using BRINOLIO.UI.Mobile.Craft.StartChest;
using BRINOLIO.UI.Mobile.MainMenu.Components.Heroes;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J12 from the mobile main menu: a chest in a slot of the rating tab started and opened
    /// (StartChestScreen, OpenChestScreen), and a hero upgraded in CraftScreen, each as the server
    /// answers it.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class ChestsTests
    {
        static ServerStandIn.Data D => MainMenuRun.Data;

        /// <summary>The chest opening screen's taps: open the chest, show the drop, turn the cards, close.</summary>
        internal static void TapThrough(GameHarness game, OpenChestScreen screen)
        {
            for (int i = 0; i < 6 && screen.GetState() == WindowObjectState.Shown; i++)
            {
                WindowSystemInput.RaisePointerDown();
                game.Run(1f);
            }
        }

        [Fact]
        public void AChestStartedAndOpenedChangesTheProfileAsTheServerSays()
        {
            // A wooden chest a won match left in slot 1.
            var game = MainMenuRun.Start(u => u.slots.Add(new ServerStandIn.SlotChest { slotId = 1, clientId = 11 }));
            var profile = MainMenuRun.Profile;
            var slot = MainMenuRun.Item<MpRatingComponent>().chests.slots[0];

            game.Click(slot);
            var start = game.WaitShown<StartChestScreen>();
            game.Click(start.openButton, 2f);
            Assert.True(MainMenuRun.ServerUser.slots.Single(x => x.slotId == 1).started);
            Assert.True(profile.chests.GetSlotChest(1).started);
            Assert.NotEqual(WindowObjectState.Shown, start.GetState());

            // Still opening: it opens now for the gems its remaining time costs.
            var gems = profile.resources.gems;
            var gold = profile.resources.gold;
            var cost = BRINOLIO.Math.SecondsToGems(profile.chests.GetSlotChest(1).GetSeconds());
            game.Click(slot);
            start = game.WaitShown<StartChestScreen>();
            game.Click(start.openButtonByGems, 2f);
            var open = game.WaitShown<OpenChestScreen>();
            TapThrough(game, open);
            Assert.NotEqual(WindowObjectState.Shown, open.GetState());

            var server = MainMenuRun.ServerUser;
            Assert.DoesNotContain(server.slots, x => x.slotId == 1);
            Assert.Null(profile.chests.GetSlotChest(1));
            Assert.Equal(gems - cost, profile.resources.gems);
            Assert.True(profile.resources.gold > gold);
            Assert.Equal(server.gold, profile.resources.gold);
            Assert.Equal(server.gems, profile.resources.gems);
            foreach (var hero in server.heroes.Values)
                Assert.Equal(hero.cards, profile.GetHeroItem(hero.clientId).cards);
            game.NoExceptions();
        }

        [Fact]
        public void AHeroIsUpgradedInCraftWhenTheServersRulesAllow()
        {
            var need = D.craft.Single(x => x.level == 1);
            var game = MainMenuRun.Start(u => u.heroes[101].cards = new[] { need.cards, need.cards + 1, need.cards });
            var profile = MainMenuRun.Profile;
            var gold = profile.resources.gold;
            var item = HeroItem(101);

            game.Click(item);
            var craft = game.WaitShown<CraftScreen>();
            Assert.True(craft.craftButton.IsInteractable());
            game.Click(craft.craftButton, 2f);
            game.WaitShown<HeroUpgradedScreen>();

            var hero = profile.GetHeroItem(101);
            Assert.Equal(2, hero.level);
            Assert.Equal(new[] { 0, 1, 0 }, hero.cards);
            Assert.Equal(gold - need.gold, profile.resources.gold);
            var server = MainMenuRun.ServerUser;
            Assert.Equal(2, server.Hero(101).level);
            Assert.Equal(server.gold, profile.resources.gold);
            Assert.Equal(need.exp, server.exp);
            game.NoExceptions();
        }

        /// <summary>The heroes tab's item of a hero (the tab lists HeroesManager's heroes in its order).</summary>
        internal static HeroItemComponent HeroItem(int clientId)
        {
            var index = System.Array.FindIndex(HeroesManager.GetItems(x => x.info.clientId > 0), x => x.info.clientId == clientId);
            return (HeroItemComponent)MainMenuRun.Item<HeroesComponent>().list.list[index];
        }
    }
}
