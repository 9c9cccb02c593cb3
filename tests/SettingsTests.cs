using BRINOLIO.Managers;
using BRINOLIO.Menu.Settings.Components;
using BRINOLIO.UI.Mobile.Common.Settings;
using BRINOLIO.UI.Mobile.MainMenu.Components.Profile;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J18: the settings screen the profile tab opens (mobile Common/Settings with the settings
    /// component): a change is applied and saved in PlayerPrefs at once, and the next start reads
    /// it back.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class SettingsTests
    {
        /// <summary>
        /// Reads a private instance field by name. A renamed field makes GetField return null, and
        /// GetValue then throws here.
        /// </summary>
        static T Private<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);

        static SettingsComponent Open(GameHarness game)
        {
            game.Click(MainMenuRun.Item<MyProfileComponent>().settingsButton.Get<ButtonComponent>());
            // The settings component is a private field of the screen.
            return Private<SettingsComponent>(game.WaitShown<SettingsScreen>(), "settings");
        }

        [Fact]
        public void SettingsAreSavedAndReadBackAfterARestart()
        {
            var game = MainMenuRun.Start();
            // A new Settings holds the defaults that every change is compared with.
            var defaults = new BRINOLIO.User.Settings();
            var settings = Open(game);
            // Opening the screen changes nothing.
            Assert.Equal(defaults.musicVolume, UsersManager.instance.settings.musicVolume);
            Assert.Equal(defaults.sfxVolume, UsersManager.instance.settings.sfxVolume);

            var quality = Private<VariantsComponent>(settings, "quality");
            var army = Private<VariantsComponent>(settings, "armyPercent");
            // Two clicks raise quality two steps above the default, and one click raises army
            // percent one step.
            game.Click(quality.right);
            game.Click(quality.right);
            game.Click(army.right);
            Private<ProgressComponent>(settings, "music").SetValue(0.3f);
            Private<ProgressComponent>(settings, "sfx").SetValue(0.9f);
            // Half a second lets the changes apply and save before they are read.
            game.Run(0.5f);

            var saved = UsersManager.instance.settings;
            Assert.Equal(defaults.qualityIndex + 2, saved.qualityIndex);
            // The saved quality index is also applied to Unity's quality level at once.
            Assert.Equal(saved.qualityIndex, QualitySettings.GetQualityLevel());
            Assert.Equal(defaults.armyPercentIndex + 1, saved.armyPercentIndex);
            // Volumes match to three decimal places.
            Assert.Equal(0.3f, saved.musicVolume, 3);
            Assert.Equal(0.9f, saved.sfxVolume, 3);
            game.NoExceptions();

            // The restart reads the settings back from PlayerPrefs, where they were saved above.
            game = MainMenuRun.Restart(game);
            var read = UsersManager.instance.settings;
            Assert.Equal(defaults.qualityIndex + 2, read.qualityIndex);
            Assert.Equal(read.qualityIndex, QualitySettings.GetQualityLevel());
            Assert.Equal(defaults.armyPercentIndex + 1, read.armyPercentIndex);
            Assert.Equal(0.3f, read.musicVolume, 3);
            Assert.Equal(0.9f, read.sfxVolume, 3);
            // The screen shows what was read.
            settings = Open(game);
            // The quality caption is the entry of GetQualityList at the read index.
            Assert.Equal(BRINOLIO.User.Settings.GetQualityList()[read.qualityIndex], Private<VariantsComponent>(settings, "quality").text.GetText());
            Assert.Equal(0.3f, Private<ProgressComponent>(settings, "music").GetValueNormalized(), 3);
            game.NoExceptions();
        }
    }
}
