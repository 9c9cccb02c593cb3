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
            // Until the server's drop is there the screen shows its loader and takes no tap.
            var cards = screen.GetLayoutComponent<BRINOLIO.UI.Mobile.Craft.OpenChest.Components.CardsComponent>(LayoutTag.ROOT);
            Assert.True(game.RunUntil(() => !cards.loaderLinker.IsVisibleSelf(), 30f), "no drop from the server");
            for (int i = 0; i < 6 && screen.GetState() == WindowObjectState.Shown; i++)
            {
                WindowSystemInput.RaisePointerDown();
                game.Run(1f);
            }
            Assert.NotEqual(WindowObjectState.Shown, screen.GetState());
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
            // The emptied slot shows its empty state: the opening chest's timer and price go with it.
            Assert.True(slot.emptyContainer.IsVisible());
            Assert.False(slot.openingTime.IsVisible() || slot.timeToOpen.IsVisible() || slot.openNowCost.IsVisible());
            // The price falls as the chest's time runs on; the clock may tick between the two reads.
            Assert.InRange(profile.resources.gems, gems - cost, gems - cost + 1);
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
            var game = MainMenuRun.Start(u => u.heroes[1].cards = new[] { need.cards, need.cards + 1, need.cards });
            var profile = MainMenuRun.Profile;
            var gold = profile.resources.gold;
            var item = HeroItem(1);

            game.Click(item);
            var craft = game.WaitShown<CraftScreen>();
            Assert.True(craft.craftButton.IsInteractable());
            // Card i shows skill slot i's cards against the level's cost.
            var cards = (BRINOLIO.UI.Mobile.Craft.Craft.Components.CardsComponent)typeof(CraftScreen).GetField("cards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(craft);
            Assert.Equal(new[] { $"{need.cards}/{need.cards}", $"{need.cards + 1}/{need.cards}", $"{need.cards}/{need.cards}" }, cards.cards.Select(c => c.progressValue.GetText()));
            game.Click(craft.craftButton, 2f);
            game.WaitShown<HeroUpgradedScreen>();

            var hero = profile.GetHeroItem(1);
            Assert.Equal(2, hero.level);
            Assert.Equal(new[] { 0, 1, 0 }, hero.cards);
            Assert.Equal(gold - need.gold, profile.resources.gold);
            var server = MainMenuRun.ServerUser;
            Assert.Equal(2, server.Hero(1).level);
            Assert.Equal(server.gold, profile.resources.gold);
            Assert.Equal(need.exp, server.exp);
            game.NoExceptions();
        }

        // ---- the rules these rest on

        /// <summary>
        /// One slot chest opens at a time: while slot 1 opens, slot 2's screen offers no free start,
        /// only an open by gems.
        /// </summary>
        [Fact]
        public void OneChestOpensAtATimeAndAChestNotReadyIsRefused()
        {
            var game = MainMenuRun.Start(u =>
            {
                u.slots.Add(new ServerStandIn.SlotChest { slotId = 1, clientId = 11, started = true, readyAt = ServerStandIn.State.Now + 3600000L });
                u.slots.Add(new ServerStandIn.SlotChest { slotId = 2, clientId = 12 });
            });
            var profile = MainMenuRun.Profile;
            Assert.True(profile.chests.GetSlotChest(1).started);

            game.Click(MainMenuRun.Item<MpRatingComponent>().chests.slots[1]);
            var start = game.WaitShown<StartChestScreen>();
            Assert.False(start.openButton.IsVisible());
            Assert.True(start.openButtonByGems.IsVisible());
            game.NoExceptions();
        }

        /// <summary>
        /// The free chests: each one opened takes one of the stack; with none left a tap shows the
        /// time hint and sends nothing. The wins chest stays shut until the wins are there.
        /// </summary>
        [Fact]
        public void FreeChestsRunOutAndTheWinsChestNeedsItsWins()
        {
            var game = MainMenuRun.Start();
            var profile = MainMenuRun.Profile;
            var chests = MainMenuRun.Item<MpRatingComponent>().chests;
            var free = profile.chests.GetFreeChest();
            Assert.Equal(D.chestRules.freeCountMax, free.count);

            for (int i = 0; i < D.chestRules.freeCountMax; i++)
            {
                var gold = profile.resources.gold;
                game.Click(chests.freeChest);
                TapThrough(game, game.WaitShown<OpenChestScreen>());
                Assert.True(profile.resources.gold > gold);
            }
            Assert.Equal(0, profile.chests.GetFreeChest().count);
            Assert.False(profile.chests.GetFreeChest().ready);
            Assert.Equal(0, MainMenuRun.ServerUser.freeCount);

            var goldAfter = profile.resources.gold;
            game.Click(chests.freeChest, 0.1f);
            Assert.False(MainMenuRun.IsShown<OpenChestScreen>());
            Assert.True(chests.freeChest.hintTime.IsVisible());

            game.Click(chests.winsChest);
            Assert.False(MainMenuRun.IsShown<OpenChestScreen>());
            Assert.Equal(goldAfter, MainMenuRun.ServerUser.gold);
            Assert.Equal(goldAfter, profile.resources.gold);
            game.NoExceptions();
        }

        /// <summary>One free chest: the shown first chest plays its animation (its static back hidden), the hidden second does not.</summary>
        [Fact]
        public void OneFreeChestAnimatesTheShownChest()
        {
            var game = MainMenuRun.Start(u => u.freeCount = 1);
            var free = MainMenuRun.Item<MpRatingComponent>().chests.freeChest;
            Assert.True(free.chest1.IsVisible());
            Assert.False(free.chest2.IsVisible());
            Assert.False(free.chest1Back.IsVisibleSelf());
            Assert.True(free.chest2Back.IsVisibleSelf());
            game.NoExceptions();
        }

        /// <summary>
        /// An upgrade the hero's cards don't cover: the craft button takes no click, and no
        /// gold is taken.
        /// </summary>
        [Fact]
        public void AnUpgradeWithoutItsCardsIsRefused()
        {
            var need = D.craft.Single(x => x.level == 1);
            var game = MainMenuRun.Start(u => u.heroes[1].cards = new[] { need.cards, need.cards - 1, need.cards });
            var gold = MainMenuRun.Profile.resources.gold;

            game.Click(HeroItem(1));
            var craft = game.WaitShown<CraftScreen>();
            Assert.False(craft.craftButton.TryClick());

            Assert.Equal(1, MainMenuRun.ServerUser.Hero(1).level);
            Assert.Equal(gold, MainMenuRun.ServerUser.gold);
            Assert.Equal(1, MainMenuRun.Profile.GetHeroItem(1).level);
            game.NoExceptions();
        }

        /// <summary>
        /// A hero's charges as the server holds them: the craft screen counts the missing ones and
        /// prices their refill (profile/charge) at the server's gems per charge; once refilled
        /// there is nothing left to pay for.
        /// </summary>
        [Fact]
        public void MissingChargesAreRefilledForTheServersGems()
        {
            var game = MainMenuRun.Start(u => u.heroes[1].charges = 2);
            var profile = MainMenuRun.Profile;
            var missing = D.start.heroChargesMax - 2;
            var cost = D.chests.chargeInGems * missing;
            var gems = profile.resources.gems;

            game.Click(HeroItem(1));
            var craft = game.WaitShown<CraftScreen>();
            var component = craft.craftComponent;
            Assert.Equal(2 + "/" + D.start.heroChargesMax, component.skillsValue.GetText());
            Assert.Equal(cost.ToString(), component.refillButton.GetText());
            game.Click(component.refillButton, 2f);

            Assert.Equal(gems - cost, profile.resources.gems);
            Assert.Equal(profile.resources.gems, MainMenuRun.ServerUser.gems);
            Assert.Equal(D.start.heroChargesMax, MainMenuRun.ServerUser.Hero(1).charges);
            Assert.Equal(D.start.heroChargesMax, profile.GetHeroItem(1).charges.count);
            Assert.Equal(D.start.heroChargesMax + "/" + D.start.heroChargesMax, component.skillsValue.GetText());
            Assert.False(component.refillButton.IsInteractable());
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
