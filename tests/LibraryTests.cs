using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Craft.Craft;
using BRINOLIO.UI.Mobile.Craft.Craft.Components;
using BRINOLIO.UI.Mobile.Craft.HeroUpgraded;
using BRINOLIO.UI.Mobile.MainMenu.Components.Heroes;
using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J13 on the mobile main menu's heroes tab: the data's heroes listed, a hero's card (CraftScreen)
    /// with its skills, and a locked hero bought (the mobile screens unlock a hero with its souls
    /// through profile/craft; hero/buyHero is called only from the desktop tabs LoginScreen never
    /// routes to).
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class LibraryTests
    {
        static ServerStandIn.Data D => MainMenuRun.Data;

        static TabsComponent Tabs(CraftScreen craft) => craft.craftComponent.tabs;

        [Fact]
        public void TheHeroesListShowsTheDatasHeroesAndTheirSkills()
        {
            var game = MainMenuRun.Start();
            var heroes = HeroesManager.GetItems(x => x.info.clientId > 0);
            var list = MainMenuRun.Item<HeroesComponent>().list.list.Cast<HeroItemComponent>().ToList();

            // The database's heroes (their first level), each with an item on the tab.
            var data = DatabaseManager.GetFiltered<HeroInfo>().Where(x => x.clientId > 0).Select(x => x.clientId).Distinct().OrderBy(x => x).ToArray();
            Assert.Equal(data, heroes.Select(x => x.info.clientId).OrderBy(x => x).ToArray());
            Assert.Equal(heroes.Length, list.Count);
            Assert.Equal(D.heroes.Select(x => x.clientId).OrderBy(x => x), data);

            // A hero's card: its title and each skill's title in the tabs.
            var thorn = heroes.Single(x => x.info.clientId == 3);
            game.Click(ChestsTests.HeroItem(3));
            var craft = game.WaitShown<CraftScreen>();
            var tabs = Tabs(craft);
            var heroTab = (TabContentHeroComponent)tabs.items[0].content;
            Assert.Equal(LocalizationSystem.Get(thorn.info.title), heroTab.caption.GetText());
            for (int i = 0; i < thorn.info.skills.Length; i++)
            {
                game.Click(tabs.items[i + 1].button);
                var skillTab = (TabContentSkillComponent)tabs.items[i + 1].content;
                Assert.True(skillTab.IsVisible());
                Assert.Equal(LocalizationSystem.Get(thorn.info.skills[i].GetSkill().title), skillTab.caption.GetText());
            }
            // Thorn is not bought: the button offers a purchase, and it takes no click without its souls.
            Assert.False(craft.craftButton.IsInteractable());
            game.NoExceptions();
        }

        [Fact]
        public void ALockedHeroIsBoughtWithItsSouls()
        {
            var hero = D.heroes.Single(x => x.clientId == 2);
            var game = MainMenuRun.Start(u => u.heroes[2].souls = hero.souls[0]);
            var profile = MainMenuRun.Profile;
            Assert.Equal(0, profile.GetHeroItem(2).level);

            game.Click(ChestsTests.HeroItem(2));
            var craft = game.WaitShown<CraftScreen>();
            Assert.True(craft.craftButton.IsInteractable());
            game.Click(craft.craftButton, 2f);
            game.WaitShown<HeroUpgradedScreen>();

            Assert.Equal(1, profile.GetHeroItem(2).level);
            Assert.Equal(0, profile.GetHeroItem(2).souls);
            Assert.True(profile.GetHeroItem(2).CanPlay());
            var server = MainMenuRun.ServerUser.Hero(2);
            Assert.Equal(1, server.level);
            Assert.Equal(0, server.souls);
            game.NoExceptions();
        }
        // ---- the rules these rest on

        /// <summary>
        /// The server's prices for a hero: LocalProfile.BuyHero (hero/buyHero, the call the desktop
        /// tabs make) is refused while the gold is short and changes nothing, then buys the hero
        /// once the gold is there; a locked hero's unlock by souls is refused without its souls.
        /// </summary>
        [Fact]
        public void AHeroIsSoldOnlyForItsPrice()
        {
            var hero = D.heroes.Single(x => x.clientId == 3);
            var game = MainMenuRun.Start();
            var profile = MainMenuRun.Profile;
            // The gold the server holds is one short of the price.
            lock (ServerStandIn.State.Gate) MainMenuRun.ServerUser.gold = hero.priceGold - 1;
            var localGold = profile.resources.gold;
            var info = HeroesManager.GetItem(3).info;

            Error refused = null;
            profile.BuyHero(info, () => { }, e => refused = e);
            Assert.True(game.RunUntil(() => refused != null, 10f));
            Assert.Equal(ErrorCode.NOT_ENOUGH_MONEY, refused.code);
            Assert.Equal(0, profile.GetHeroItem(3).level);
            Assert.Equal(localGold, profile.resources.gold);
            Assert.Equal(hero.priceGold - 1, MainMenuRun.ServerUser.gold);
            Assert.Equal(0, MainMenuRun.ServerUser.Hero(3).level);

            lock (ServerStandIn.State.Gate) MainMenuRun.ServerUser.gold += 1;
            var bought = false;
            profile.BuyHero(info, () => bought = true);
            Assert.True(game.RunUntil(() => bought, 10f));
            Assert.Equal(1, profile.GetHeroItem(3).level);
            Assert.Equal(3, profile.heroClientId);
            Assert.Equal(0, profile.resources.gold);
            Assert.Equal(1, MainMenuRun.ServerUser.Hero(3).level);
            Assert.Equal(0, MainMenuRun.ServerUser.gold);
            Assert.True(profile.GetHeroItem(3).CanPlay());
            game.NoExceptions();
        }
    }
}
