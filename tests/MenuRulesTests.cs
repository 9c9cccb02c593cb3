using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Menu.NewLeaguePopup;
using BRINOLIO.UI.Menu.NewLeaguePopup.Components;
using BRINOLIO.UI.Menu.NotificationsReceiver;
using BRINOLIO.UI.Mobile.Common.Friends;
using BRINOLIO.UI.Mobile.Craft.StartChest;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.UI.Menu.FriendsPopup.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    // The rules the menu jobs rest on, each through the game's code from its main menu: the league
    // popup only when a match moves the player to another league, a declined friend request makes
    // no friendship, the friends search leaves out the player and the player's friends, and a
    // started chest offers no video to shorten it while no ad can be shown.
    [Collection(GameHarness.Collection)]
    public class MenuRulesTests
    {
        /// <summary>What the end of a match does with the profile: the server's copy set as the local profile.</summary>
        static void RefreshProfile(GameHarness game)
        {
            var response = ClientSession.Call<ResponseData<ProfileResponseTO>>(NetworkManager.GetProfile);
            Assert.False(response.WithError());
            SocialUtils.GetActive().SetLocalProfile(response.data);
            game.Run(0.5f);
        }

        [Fact]
        public void TheLeaguePopupShowsOnlyWhenAMatchMovesThePlayerToAnotherLeague()
        {
            var game = FriendsScreenTests.ToMainMenu();
            var me = SocialUtils.GetActive().GetLocalProfile();
            var league = me.leagueIndex;
            using (var peer = new Peer(game.Server))
            {
                // A win within the league: the rating rises, no popup.
                MatchTests.ToMainMenu(game, MatchTests.PlayRatingMatch(peer));
                Assert.Equal(league, me.leagueIndex);
                Assert.Null(WindowSystem.FindOpened<NewLeaguePopupScreen>());
            }
            using (var peer = new Peer(game.Server))
            {
                // Two losses take the rating below the league's floor: the popup names the new league.
                var floor = LeaguesManager.GetLeagueByIndex(league).fromValue.Get();
                while (me.leagueRating >= floor)
                {
                    MatchTests.ToMainMenu(game, MatchTests.PlayRatingMatch(peer, clientWins: false));
                }
                Assert.Equal(league - 1, me.leagueIndex);
                Assert.True(game.RunUntilShown<NewLeaguePopupScreen>(5f), "no league popup: " + GameHarness.Screen());
            }
            // The popup on top of the main menu names the league, and its close button hides it.
            var popup = WindowSystem.FindOpened<NewLeaguePopupScreen>();
            var caption = popup.GetComponentsForListing().OfType<NewLeagueComponent>().Single().caption;
            Assert.Equal(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(LeaguesManager.GetMyLeague().title), caption.GetText());
            game.Click(popup.GetComponentsForListing().OfType<BRINOLIO.UI.Components.BackButtonComponent>().Single());
            Assert.False(popup.IsVisible());
            Assert.True(MainMenuRun.IsShown<MainMenuScreen>());
        }

        [Fact]
        public void ADeclinedFriendRequestMakesNoFriendship()
        {
            var game = FriendsScreenTests.ToMainMenu();
            var me = SocialUtils.GetActive().GetLocalProfile().serverUserId;
            using (var friend = new Peer(game.Server))
            {
                var receiver = WindowSystem.FindOpened<NotificationsReceiverScreen>();
                Assert.False(friend.Post<ModelTO>("v/friend/add", new IdTO(me)).WithError());
                Assert.True(game.RunUntil(() => FriendsScreenTests.Button(receiver, "Decline") != null, 20f), "no request: " + receiver.GetListing(false));
                Assert.True(FriendsScreenTests.Button(receiver, "Decline").TryClick());
                Assert.True(game.RunUntil(() => FriendsScreenTests.Button(receiver, "Decline") == null, 10f), "the request stays");
                NotificationsManager.GetList<INotificationFriendRequest>(list => Assert.DoesNotContain(list, n => n.GetSenderId() == friend.userId));
                var mine = friend.Post<FriendListTO>("v/friend/getAll", null).data.list.Single(x => x.userId == me);
                Assert.NotEqual((byte)FriendConnection.Both, mine.connectionType);
            }
        }

        [Fact]
        public void TheFriendsSearchLeavesOutThePlayerAndThePlayersFriends()
        {
            var game = FriendsScreenTests.ToMainMenu();
            var me = SocialUtils.GetActive().GetLocalProfile();
            using (var friend = new Peer(game.Server))
            using (var stranger = new Peer(game.Server))
            {
                // A friendship made from the friend's side and accepted by the player.
                Assert.False(friend.Post<ModelTO>("v/friend/add", new IdTO(me.serverUserId)).WithError());
                var accepted = false;
                FriendsManager.AcceptForRequest(friend.userId, () => accepted = true);
                Assert.True(game.RunUntil(() => accepted, 10f));

                var profile = WindowSystem.FindOpened<MainMenuScreen>().carouselComponent.FindItem<MyProfileComponent>();
                Assert.True(profile.friendsButtonLinker.Get<ButtonComponent>().TryClick());
                Assert.True(game.RunUntilShown<FriendsScreen>(10f));
                var screen = WindowSystem.FindOpened<FriendsScreen>();
                var search = screen.GetComponentsForListing().OfType<SearchFriendsComponent>().Single();
                // Searched by name: the stranger is listed; the friend and the player are not,
                // though the server finds them too.
                void Search(string text) { search.inputField.Type(text); search.inputField.Submit(); game.Run(1f); }
                Search(stranger.name);
                Assert.True(game.RunUntil(() => Names(search).Contains(stranger.name), 10f), "the stranger is not found: " + string.Join(", ", Names(search)));
                Search(friend.name);
                Assert.DoesNotContain(friend.name, Names(search));
                Assert.DoesNotContain(stranger.name, Names(search));
                Search(me.userName);
                Assert.DoesNotContain(me.userName, Names(search));
            }
        }

        static string[] Names(SearchFriendsComponent search) =>
            search.GetComponentsInChildren<FriendsCellComponent>(true).Where(c => c.IsVisible() && c.GetInfo() != null).Select(c => c.GetInfo().userName).ToArray();

        [Fact]
        public void AStartedChestOffersNoVideoWhileNoAdCanBeShown()
        {
            var game = FriendsScreenTests.ToMainMenu();
            {
                // The server's chests for the first-start maps (sent at sign-in), in the slots of the
                // profile as the game reads it again; slots are numbered from 1 (ChestsComponent).
                RefreshProfile(game);
                var me = SocialUtils.GetActive().GetLocalProfile();
                var slot = Enumerable.Range(1, 3).First(i => me.chests.GetSlotChest(i) != null && me.chests.GetSlotChest(i).started == false && me.chests.GetSlotChest(i).ready == false);

                // The slot's tap (ChestsComponent.DoSlotOpen): the chest screen, then its open button starts the chest.
                ChestsManager.OpenChest(slot, r => { });
                Assert.True(game.RunUntilShown<StartChestScreen>(5f));
                var screen = WindowSystem.FindOpened<StartChestScreen>();
                Assert.False(screen.GetLayoutContainer(LayoutTag.Tag8).IsVisibleSelf(), "a video button");
                Assert.True(screen.openButton.TryClick());
                Assert.True(game.RunUntil(() => me.chests.GetSlotChest(slot).started && WindowSystem.FindOpened<StartChestScreen>() == null, 10f), "the chest did not start");

                // Tapped again while it opens: the gems price of its time, and no video to shorten it.
                var seconds = me.chests.GetSlotChest(slot).GetSeconds();
                ChestsManager.OpenChest(slot, r => { });
                Assert.True(game.RunUntilShown<StartChestScreen>(5f));
                screen = WindowSystem.FindOpened<StartChestScreen>();
                Assert.True(screen.GetLayoutContainer(LayoutTag.Tag6).IsVisibleSelf(), "no gems button");
                Assert.False(screen.GetLayoutContainer(LayoutTag.Tag8).IsVisibleSelf(), "a video button");
                // Its time runs on, not shortened by a video's seconds.
                game.Run(1f);
                Assert.True(seconds - me.chests.GetSlotChest(slot).GetSeconds() < CraftManager.GetVideoSeconds() / 2, "the chest's time was shortened");
                Assert.True(seconds > 0);
            }
        }

        /// <summary>
        /// Escape is the window framework's back key for the current window: it closes the news on
        /// top of the main menu; on the main menu it asks whether to quit (the menu stays); on that
        /// question it closes it, and the game goes on.
        /// </summary>
        [Fact]
        public void EscapeClosesTheNewsThenAsksToQuitThenClosesTheQuestion()
        {
            var game = MainMenuRun.Start();
            Assert.True(MainMenuRun.IsShown<BRINOLIO.UI.Mobile.NewNews.NewNewsScreen>());
            UnityEngine.Input.TapKey(UnityEngine.KeyCode.Escape);
            game.Run(1f);
            Assert.False(MainMenuRun.IsShown<BRINOLIO.UI.Mobile.NewNews.NewNewsScreen>());
            UnityEngine.Input.TapKey(UnityEngine.KeyCode.Escape);
            var question = game.WaitShown<BRINOLIO.UI.Mobile.RequestPopup.RequestPopupScreen>(1f);
            Assert.True(MainMenuRun.IsShown<MainMenuScreen>());
            UnityEngine.Input.TapKey(UnityEngine.KeyCode.Escape);
            game.Run(1f);
            Assert.NotEqual(WindowObjectState.Shown, question.GetState());
            Assert.True(MainMenuRun.IsShown<MainMenuScreen>());
            Assert.False(UnityEngine.EngineLoop.quitRequested);
        }
    }
}
