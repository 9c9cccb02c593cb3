using System;
using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Menu.NotificationsPopup.Components;
using BRINOLIO.UI.Menu.NotificationsReceiver;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using BRINOLIO.UI.Mobile.Common.Friends;
using BRINOLIO.UI.Menu.FriendsPopup.Components;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    // J15, J16 from the screens: a friend request that comes over chat while the main menu is open
    // shows in the notifications overlay (NotificationsReceiverScreen, opened by the login screen),
    // the player accepts it there, and the friends screen of the profile page lists the new friend.
    [Collection(GameHarness.Collection)]
    public class FriendsScreenTests
    {
        /// <summary>A new run whose local.xml names a device of its own (a new guest), with the first-start maps played.</summary>
        public static GameHarness NewDevice()
        {
            var game = ClientSession.NewRun("menu-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            game.SaveFirstStartCompleted();
            return game;
        }

        /// <summary>The main menu with a new guest who has played the first-start maps (the game's own boot).</summary>
        public static GameHarness ToMainMenu()
        {
            var game = NewDevice();
            game.ShowStart(GameHarness.GameStart);
            Assert.True(game.RunUntilShown<MainMenuScreen>(60f), "no main menu; shown: " + GameHarness.Screen() + "\nerrors:\n" + string.Join("\n", game.Errors().Take(5)));
            return game;
        }

        /// <summary>The visible button of the window whose text is the text.</summary>
        public static ButtonComponent Button(WindowBase window, string text)
        {
            return window.GetComponentsForListing().OfType<ButtonComponent>().FirstOrDefault(b => b.IsVisible() && b.GetText() == text);
        }

        [Fact]
        public void AFriendRequestShownInTheNotificationsIsAcceptedAndTheFriendIsListed()
        {
            var game = ToMainMenu();
            var me = BRINOLIO.Managers.SocialUtils.GetActive().GetLocalProfile().serverUserId;
            using (var friend = new Peer(game.Server))
            {
                var receiver = WindowSystem.FindOpened<NotificationsReceiverScreen>();
                Assert.NotNull(receiver);
                Assert.False(friend.Post<ModelTO>("v/friend/add", new IdTO(me)).WithError());

                // The request pops up in the overlay with its sender's name; the player opens the list and accepts.
                var body = friend.name + " wants to be your friend.";
                Assert.True(game.RunUntil(() => receiver.GetListing(false).Contains(body), 20f), "no request in the overlay: " + receiver.GetListing(false));
                Assert.True(game.RunUntil(() => Button(receiver, "Accept") != null, 2f), "no accept button shown: " + receiver.GetListing(false));
                Assert.True(Button(receiver, "Accept").TryClick());
                Assert.True(game.RunUntil(() => receiver.GetListing(false).Contains(body) == false, 10f), "the request stays in the overlay");
                var mine = friend.Post<FriendListTO>("v/friend/getAll", null).data.list.Single(x => x.userId == me);
                Assert.Equal((byte)FriendConnection.Both, mine.connectionType);

                // The profile page's friends button: the friends screen lists the friend.
                var menu = WindowSystem.FindOpened<MainMenuScreen>();
                var profile = menu.carouselComponent.FindItem<MyProfileComponent>();
                Assert.True(profile.friendsButtonLinker.Get<ButtonComponent>().TryClick());
                Assert.True(game.RunUntil(() => WindowSystem.FindOpened<FriendsScreen>() is FriendsScreen s && s.GetListing().Contains(friend.name), 20f),
                    "the friends screen does not list the friend: " + GameHarness.Screen());
                // Under its section's header (a header row first).
                var header = WindowSystem.FindOpened<FriendsScreen>().GetComponentsInChildren<BRINOLIO.UI.Menu.FriendsPopup.Components.FriendsCellComponent>().First(c => c.IsVisible());
                Assert.Equal("Friends", header.header.GetText());
            }
        }

        // The friends screen's search: the player adds the found player. The list cell sends the
        // request and the screen's callback sends it again; the server takes the repeat as done, so
        // the screen refreshes its friends list, which then lists the asked player.
        [Fact]
        public void APlayerAddedFromTheSearchIsListedAfterTheScreensRefresh()
        {
            var game = ToMainMenu();
            using (var other = new Peer(game.Server))
            {
                var profile = WindowSystem.FindOpened<MainMenuScreen>().carouselComponent.FindItem<MyProfileComponent>();
                Assert.True(profile.friendsButtonLinker.Get<ButtonComponent>().TryClick());
                var screen = game.WaitShown<FriendsScreen>();
                var search = screen.GetComponentsForListing().OfType<BRINOLIO.Menu.ProfilePopup.Components.SearchFriendsComponent>().Single();
                Assert.True(search.inputField.Type(other.name) && search.inputField.Submit());
                FriendsCellComponent found = null;
                Assert.True(game.RunUntil(() => (found = search.GetComponentsInChildren<FriendsCellComponent>().FirstOrDefault(c => c.IsVisible() && c.username.GetText() == other.name)) != null, 10f),
                    "the search finds nothing: " + screen.GetListing());
                game.Click(found.addButton);

                var mine = other.Post<FriendListTO>("v/friend/getAll", null).data.list.Single(x => x.userId == SocialUtils.GetActive().GetLocalProfile().serverUserId);
                Assert.Equal((byte)FriendConnection.BtoA, mine.connectionType);
                var list = screen.GetComponentsForListing().OfType<BRINOLIO.UI.Menu.FriendsPopup.Components.FriendsViewComponent>().First(v => v.GetComponentInParent<BRINOLIO.Menu.ProfilePopup.Components.SearchFriendsComponent>() == null);
                Assert.True(game.RunUntil(() => list.GetComponentsInChildren<FriendsCellComponent>().Any(c => c.IsVisible() && c.username.GetText() == other.name), 10f),
                    "the friends list was not refreshed: " + screen.GetListing());
                game.NoExceptions();
            }
        }
    }
}
