using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.Other.AvatarsShop.Components;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using BRINOLIO.UI.Mobile.Profile.Avatars;
using BRINOLIO.UI.Other.AvatarsShop;
using BRINOLIO.UI.Social.Username;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J14 on the profile tab of the mobile main menu (MyProfileComponent): the name edited in
    /// UsernameScreen and the avatar and border picked in AvatarsScreen are saved on the server and
    /// read back by the next start of the game.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class ProfileTests
    {
        static T Private<T>(object owner, System.Type type, string name) =>
            (T)type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void TheNameAndAvatarAreSavedAndReadBack()
        {
            var game = MainMenuRun.Start();
            var tab = MainMenuRun.Item<MyProfileComponent>();
            var name = "Rook" + MainMenuRun.Profile.serverUserId;

            game.Click(tab.usernameEditButton);
            var rename = game.WaitShown<UsernameScreen>();
            var field = rename.GetComponentsInChildren<InputFieldComponent>(true).Single();
            Assert.True(field.Type(name));
            game.Click(Private<ButtonComponent>(rename, typeof(UsernameScreen), "saveButton"), 2f);
            Assert.NotEqual(WindowObjectState.Shown, rename.GetState());
            Assert.Equal(name, tab.username.GetText());
            Assert.False(tab.usernameEditButton.IsVisible());

            game.Click(Private<ProfileAvatarComponent>(tab, typeof(ProfileComponent), "avatar"));
            var avatars = game.WaitShown<AvatarsScreen>();
            var customization = avatars.GetComponentInChildren<CustomizationComponent>();
            var avatar = MainMenuRun.Profile.availableAvatars.Last();
            var border = MainMenuRun.Profile.availableAvatarBorders.Last();
            game.Click((ButtonComponent)customization.avatars.list[MainMenuRun.Profile.availableAvatars.Length - 1]);
            game.Click((ButtonComponent)customization.avatarBorders.list[MainMenuRun.Profile.availableAvatarBorders.Length - 1], 2f);
            Assert.Equal(avatar, MainMenuRun.Profile.avatarIndex);
            Assert.Equal(border, MainMenuRun.Profile.avatarBorderIndex);

            var server = MainMenuRun.ServerUser;
            Assert.Equal(name, server.name);
            Assert.Equal(avatar, server.avatarIndex);
            Assert.Equal(border, server.avatarBorderIndex);
            game.NoExceptions();

            game = MainMenuRun.Restart(game);
            var profile = MainMenuRun.Profile;
            Assert.Equal(name, profile.userName);
            Assert.False(profile.nameIsDefault);
            Assert.Equal(avatar, profile.avatarIndex);
            Assert.Equal(border, profile.avatarBorderIndex);
            tab = MainMenuRun.Item<MyProfileComponent>();
            Assert.Equal(name, tab.username.GetText());
            Assert.False(tab.usernameEditButton.IsVisible());
            game.NoExceptions();
        }
        /// <summary>
        /// The avatar shop (the border list's add button) lists the server's borders but the one
        /// the profile owns.
        /// </summary>
        [Fact]
        public void TheAvatarShopListsTheBordersNotOwned()
        {
            var borders = MainMenuRun.Data.shop.avatarBorders;
            var game = MainMenuRun.Start(u => u.avatarBorders.Add(borders[0].borderId));
            var tab = MainMenuRun.Item<MyProfileComponent>();
            game.Click(Private<ProfileAvatarComponent>(tab, typeof(ProfileComponent), "avatar"));
            game.Click(game.WaitShown<AvatarsScreen>().GetComponentInChildren<CustomizationComponent>().avatarBorders.addButton);
            var shop = game.WaitShown<AvatarsShopScreen>().GetComponentInChildren<AvatarsShopComponent>();
            Assert.Equal(borders.Length - 1, shop.list.list.Count);
            game.NoExceptions();
        }
        // ---- the rules these rest on

        /// <summary>
        /// A name too short is refused: the screen shows the server's error and takes a new try,
        /// and the profile keeps its name.
        /// </summary>
        [Fact]
        public void ANameTooShortIsRefused()
        {
            var game = MainMenuRun.Start();
            var tab = MainMenuRun.Item<MyProfileComponent>();
            var before = MainMenuRun.Profile.userName;
            game.Click(tab.usernameEditButton);
            var rename = game.WaitShown<UsernameScreen>();
            var field = rename.GetComponentsInChildren<InputFieldComponent>(true).Single();
            var save = Private<ButtonComponent>(rename, typeof(UsernameScreen), "saveButton");
            var input = rename.GetComponentInChildren<BRINOLIO.UI.Social.Username.Components.UsernameInputComponent>(true);

            Assert.True(field.Type("ab"));
            game.Click(save, 2f);
            Assert.True(MainMenuRun.IsShown<UsernameScreen>());
            Assert.True(input.errorText.IsVisible());
            Assert.Equal(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(new Error { code = ErrorCode.VALIDATION }.GetLocalizationKey()), input.errorText.GetText());
            Assert.True(save.IsInteractable());
            Assert.Equal(before, MainMenuRun.Profile.userName);
            game.NoExceptions();
        }

        /// <summary>
        /// An avatar the player doesn't have: the server refuses it and the profile goes back to
        /// the one it had; the statistics screen shows the server's statistics of the profile, the
        /// tab's trophy slot its trophy, and the trophies screen puts another into a free slot.
        /// </summary>
        [Fact]
        public void AnAvatarNotOwnedIsRefusedAndTheStatisticsAreTheServers()
        {
            var game = MainMenuRun.Start(u =>
            {
                u.stat = new ProfileResponseTO.StatisticTO { gameCount = 8, victoryCount = 6, victorySeries = 4, defeatSeries = 1, hoursInBattle = 2 };
                // The trophies the server's data gives a new profile: the first in slot 1.
                u.thingSlots.Add(new ThingSlotTO { slotId = 1, objId = 1 });
            });
            var profile = MainMenuRun.Profile;
            var avatar = profile.avatarIndex;
            var notOwned = profile.availableAvatars.Max() + 1;
            SocialUtils.GetActive().GetLocalProfileForEdit().SetAvatarIndex(notOwned);
            game.Run(2f);
            Assert.Equal(avatar, profile.avatarIndex);
            Assert.Equal(avatar, MainMenuRun.ServerUser.avatarIndex);

            var tab = MainMenuRun.Item<MyProfileComponent>();
            var trophy = tab.things.GetComponentInChildren<BRINOLIO.UI.Mobile.Profile.Things.Components.Types.ThingItemSeasonComponent>();
            Assert.Equal("Season 1", trophy.caption.GetText());
            Assert.Equal("3", trophy.place.GetText());
            game.Click(tab.statistic);
            var screen = game.WaitShown<BRINOLIO.UI.Mobile.Profile.Statistics.StatisticsScreen>();
            var grid = screen.GetComponentInChildren<BRINOLIO.UI.Mobile.Profile.Statistics.Components.StatisticGridComponent>();
            var values = grid.list.Cast<BRINOLIO.UI.Mobile.Profile.Statistics.Components.StatisticGridItemComponent>().Select(x => x.value.GetText()).ToArray();
            // Games, victories, defeats, win rate (percent), best and worst streaks, hours.
            Assert.Equal(new[] { "8", "6", "2", "75%", "4", "1", "2" }, values);

            // The trophies screen puts the trophy not in a slot into the picker's slot 2.
            game.Click(tab.things);
            var things = game.WaitShown<BRINOLIO.UI.Mobile.Profile.Things.ThingsScreen>().GetComponentInChildren<BRINOLIO.UI.Mobile.Profile.Things.Components.ThingsComponent>();
            game.Click(things.GetItems<LinkerComponent>()[1].Get<BRINOLIO.UI.Mobile.Profile.Things.Components.ThingItemComponent>());
            game.Click(things.selectedActionLinker.Get<ButtonComponent>());
            game.Click(things.slots.slots[1].linker.Get<ButtonComponent>());
            Assert.Contains(MainMenuRun.ServerUser.thingSlots, s => s.slotId == 2 && s.objId == 2);
            game.NoExceptions();
        }
    }
}
