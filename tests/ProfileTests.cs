using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Menu.ProfilePopup.Components;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using BRINOLIO.UI.Mobile.Profile.Avatars;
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
    }
}
