using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.MainMenu.Components.Shop;
using BRINOLIO.UI.Mobile.ShopCardPopup;
using BRINOLIO.UI.Mobile.ShopCardPopup.Components;
using BRINOLIO.UI.Mobile.ShopConfirmation;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J11, the shop tab of the mobile main menu: what it lists comes from the server's market
    /// (market/shop, market/get, market/fair) and the data's ShopInfo; store purchases go through
    /// the billing stand-in, which answers unpaid; gold and gems are spent under the server's rules.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class ShopTests
    {
        static ServerStandIn.Data D => MainMenuRun.Data;

        [Fact]
        public void TheShopListsTheServersItems()
        {
            var game = MainMenuRun.Start();
            var shop = MainMenuRun.Item<ShopComponent>();

            var gems = shop.gemsReal.list.Cast<ShopGemsItemComponent>().ToList();
            Assert.Equal(D.shop.gemsItems.Length, gems.Count);
            for (int i = 0; i < gems.Count; i++)
            {
                Assert.Equal(D.shop.gemsItems[i].gemsValue.ToString(), gems[i].value.GetText());
                // The title comes from the data's ShopInfo of the item's clientId.
                Assert.Equal(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(PurchasesManager.GetInfo(D.shop.gemsItems[i].clientId).title), gems[i].description.GetText());
            }
            Assert.Equal(D.fair.cards.Length, shop.cards.list.Count);
            Assert.Equal(D.fair.items.Count(x => x.chestId > 0), shop.chestForGems.list.Count);
            var gold = shop.goldForGems.list.Cast<ShopGoldItemComponent>().Single();
            var goldItem = D.fair.items.Single(x => x.chestId == 0 && x.gold > 0);
            Assert.Equal(goldItem.gold.ToString(), gold.value.GetText());
            Assert.Equal(goldItem.price.ToString(), gold.buttonLinker.Get<ButtonComponent>().GetText());
            game.NoExceptions();
        }

        [Fact]
        public void AStorePurchaseIsRefusedAndGrantsNothing()
        {
            var game = MainMenuRun.Start();
            var profile = MainMenuRun.Profile;
            var gemsBefore = profile.resources.gems;
            var serverGemsBefore = MainMenuRun.ServerUser.gems;
            var item = MainMenuRun.Item<ShopComponent>().gemsReal.list.Cast<ShopGemsItemComponent>().Last();

            game.Click(item, 3f);

            Assert.True(game.Logged("StoreService Purchase error: PurchasingUnavailable"));
            Assert.True(game.Logged("Result: False"));
            Assert.Equal(gemsBefore, profile.resources.gems);
            Assert.Equal(serverGemsBefore, MainMenuRun.ServerUser.gems);
            var purchases = ClientSession.Call<ResponseData<UserShopTO>>(NetworkManager.GetMyPurchases);
            Assert.DoesNotContain(purchases.data.purchases, p => p.purchased);
            game.NoExceptions();
        }

        [Fact]
        public void AGoldPurchaseUnderTheRulesChangesTheProfile()
        {
            var game = MainMenuRun.Start();
            var profile = MainMenuRun.Profile;
            var card = MainMenuRun.Item<ShopComponent>().cards.list.Cast<ShopCardItemComponent>().First();
            var fairCard = D.fair.cards[0];
            var goldBefore = profile.resources.gold;
            var cardsBefore = profile.GetHeroItem(fairCard.heroId).cards[fairCard.skillId - 1];

            game.Click(card);
            var popup = game.WaitShown<ShopCardPopupScreen>();
            var content = popup.GetComponentInChildren<CardContentComponent>();
            var buyOne = (BuyCardButtonComponent)typeof(CardContentComponent).GetField("buyCard", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(content);
            game.Click(buyOne, 2f);

            // The first card of a step costs one step of gold; the server takes it and adds the card.
            var price = D.fair.cardStepGold;
            Assert.Equal(goldBefore - price, profile.resources.gold);
            Assert.Equal(cardsBefore + 1, profile.GetHeroItem(fairCard.heroId).cards[fairCard.skillId - 1]);
            var server = MainMenuRun.ServerUser;
            Assert.Equal(profile.resources.gold, server.gold);
            Assert.Equal(cardsBefore + 1, server.Hero(fairCard.heroId).cards[fairCard.skillId - 1]);
            game.NoExceptions();
        }
        // ---- the rules these rest on

        /// <summary>
        /// Ten cards cost more gold than the player holds: ShopBuyGoldScreen offers exactly the
        /// missing gold for the gems the server's exchange asks (the same steps as Math.GoldToGems),
        /// and the ten cards are bought once the gold is there; each card of a step costs one step
        /// more than the one before.
        /// </summary>
        [Fact]
        public void MissingGoldIsExchangedForGemsAndEachCardCostsOneStepMore()
        {
            var game = MainMenuRun.Start();
            var profile = MainMenuRun.Profile;
            var fairCard = D.fair.cards[1];
            var card = MainMenuRun.Item<ShopComponent>().cards.list.Cast<ShopCardItemComponent>().ElementAt(1);
            var gold = profile.resources.gold;
            var gems = profile.resources.gems;
            // Cards 1..10 of this card's steps.
            var price = Enumerable.Range(1, ShopCardPopupScreen.CARDS_COUNT).Sum() * D.fair.cardStepGold;
            Assert.True(price > gold, "the data's prices make ten cards dearer than a new player's gold");
            var missing = price - gold;
            var missingGems = BRINOLIO.Math.GoldToGems(missing);

            game.Click(card);
            var popup = game.WaitShown<ShopCardPopupScreen>();
            var content = popup.GetComponentInChildren<CardContentComponent>();
            var buyTen = (BuyCardButtonComponent)typeof(CardContentComponent).GetField("buy10Cards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(content);
            game.Click(buyTen);
            var exchange = game.WaitShown<BRINOLIO.UI.Mobile.ShopBuyGold.ShopBuyGoldScreen>();
            var exchangeButton = (ButtonComponent)typeof(BRINOLIO.UI.Mobile.ShopBuyGold.ShopBuyGoldScreen).GetField("button", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(exchange);
            Assert.Equal(missingGems.ToString(), exchangeButton.GetText());
            // The question names the missing gold.
            var question = ((TextComponent)typeof(BRINOLIO.UI.Mobile.ShopBuyGold.ShopBuyGoldScreen).GetField("text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(exchange)).GetText();
            Assert.Equal(LocalizationSystem.Get(exchange.keyQuestion, missing), question);
            game.Click(exchangeButton, 3f);

            Assert.Equal(gems - missingGems, profile.resources.gems);
            Assert.Equal(0, profile.resources.gold);
            Assert.Equal(ShopCardPopupScreen.CARDS_COUNT, profile.GetHeroItem(fairCard.heroId).cards[fairCard.skillId - 1]);
            var server = MainMenuRun.ServerUser;
            Assert.Equal(profile.resources.gems, server.gems);
            Assert.Equal(profile.resources.gold, server.gold);
            Assert.Equal(ShopCardPopupScreen.CARDS_COUNT, server.fairBought[fairCard.id]);
            // The next card of this step costs eleven steps.
            Assert.Equal((ShopCardPopupScreen.CARDS_COUNT + 1) * D.fair.cardStepGold, profile.shop.GetCards()[1].GetPrice());
            game.NoExceptions();
        }

        /// <summary>
        /// Gold for gems with too few gems: the confirmation offers no buy button, and nothing
        /// changes.
        /// </summary>
        [Fact]
        public void GoldForGemsIsRefusedWithoutEnoughGems()
        {
            var goldItem = D.fair.items.Single(x => x.chestId == 0 && x.gold > 0);
            var game = MainMenuRun.Start(u => u.gems = goldItem.price - 1);
            var profile = MainMenuRun.Profile;
            var gold = profile.resources.gold;
            var shopGold = MainMenuRun.Item<ShopComponent>().goldForGems.list.Cast<ShopGoldItemComponent>().Single();

            game.Click(shopGold.buttonLinker.Get<ButtonComponent>());
            var confirm = game.WaitShown<ShopConfirmationScreen>();
            var yes = (ButtonComponent)typeof(ShopConfirmationScreen).GetField("button", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(confirm);
            Assert.False(yes.IsVisible());
            // The cant-buy message replaces the default one.
            var text = ((TextComponent)typeof(ShopConfirmationScreen).GetField("text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(confirm)).GetText();
            Assert.Equal(LocalizationSystem.Get(confirm.keyCantBuy), text);

            Assert.Equal(gold, profile.resources.gold);
            game.NoExceptions();
        }
    }
}
