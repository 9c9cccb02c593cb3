using System.Linq;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Common.News;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    // J17: the profile page's news button opens the news screen, which shows the server's news
    // (v/news/get, read by NewsManager after sign-in) as it sent them.
    [Collection(GameHarness.Collection)]
    public class NewsTests
    {
        [Fact]
        public void TheNewsScreenShowsTheServersNews()
        {
            var game = FriendsScreenTests.ToMainMenu();
            NewsResponseItemTO sent;
            using (var reader = new Peer(game.Server)) sent = reader.Post<NewsResponseTO>("v/news/get", null).data.items.First();

            var profile = WindowSystem.FindOpened<MainMenuScreen>().carouselComponent.FindItem<MyProfileComponent>();
            Assert.True(profile.newsButtonLinker.Get<ButtonComponent>().TryClick());
            Assert.True(game.RunUntilShown<NewsScreen>(10f), "no news screen: " + GameHarness.Screen());
            var listing = WindowSystem.FindOpened<NewsScreen>().GetListing();
            Assert.Contains("\"" + sent.header + "\"", listing);
            Assert.Contains("\"" + sent.text + "\"", listing);
        }
    }
}
