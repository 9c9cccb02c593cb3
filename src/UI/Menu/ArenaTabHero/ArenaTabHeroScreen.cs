/*
 * Runs the hero selection screen for rating matches. OnInit gathers the layout components, wires
 * the grid and go button, and builds one match-parameters object from the local profile and the
 * managers. Each hero pick in the grid goes through OnHeroChanged, which writes the hero to the
 * profile, refreshes the info, skills, go button and locked caption, then copies the hero and skin
 * back into the parameters. GoFight checks the profile's hero and energy before it opens the
 * waiting flow with those parameters.
 */
using UnityEngine.UI.Windows;
using BRINOLIO.Managers;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.Database;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using BRINOLIO.UI.Menu.MultiplayerRatingTab.Components;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Gameplay.Modules.Mods;
using SocialPlatforms = BRINOLIO.Managers.SocialPlatforms;

namespace BRINOLIO.UI.Menu.ArenaTabHero {
    public class ArenaTabHeroScreen : ArenaTabHeroScreenBase {
        #region Fields LOCALIZATION_KEYS
        public LocalizationKey keyNeedGold;
        #endregion

        #region Fields COMPONENTS
        private ImageComponent heroBackground;
        private HeroesGridComponent grid;
        private HeroInfoComponent hero;

        private GoButtonComponent goButton;
        private GoldLockComponent lockedCaption;
        private SkinsComponent skinsComponent;
        private SkillsComponent skills;
        #endregion

        #region Fields
        /// <summary>
        /// Built once in OnInit and reused for every fight; the hero fields are refreshed on each
        /// hero change.
        /// </summary>
        private MultiplayerManager.Matching.Parameters matchParameters;

        public int heroesGridColumnsCount = 3;
        #endregion

        #region Methods CALLBACKS
        /// <summary>
        /// Reads the hero id first because both skin lookups are keyed by it.
        /// </summary>
        private void AfterUpdateHero() {
            matchParameters.FillHeroFromProfile(SocialUtils.GetActive().GetLocalProfile());
            matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(matchParameters.heroClientId);
            matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(matchParameters.heroClientId);
        }

        private void GoFight_INTERNAL() { FlowWaiting(matchParameters); }

        private void OnCharge() {
        }

        private void OnEnergyChanged(SocialPlatforms.IProfile profile) { UpdateGoButton(); }

        private void OnFilterChanged(RaceInfo.Race mask) { grid.ApplyFilter(mask); }

        /// <summary>
        /// The returned state decides which one of the go button and locked caption is visible.
        /// </summary>
        private bool UpdateGoButton() { return goButton.UpdateState(); }
        #endregion

        #region Methods WINDOW SYSTEM

        ///////////////////////////////////
        // Init
        ///////////////////////////////////
        public override void OnInit() {
            base.OnInit();

            GetLayoutComponent(out heroBackground);
            GetLayoutComponent(out grid);
            GetLayoutComponent(out hero);
            // The go button is looked up by tag; the other components are found by type alone.
            GetLayoutComponent(out goButton, LayoutTag.Tag5);
            GetLayoutComponent(out lockedCaption);
            GetLayoutComponent(out skills);
            GetLayoutComponent(out skinsComponent);

            goButton.SetCallback(GoFight);

            grid.Init(HeroesManager.GetItems(), OnHeroChanged);
            // The column count comes from the inspector field, with a default of three.
            grid.SetColumnsCount(heroesGridColumnsCount);

            matchParameters = new MultiplayerManager.Matching.Parameters().FillForRatingMatch();
            matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(matchParameters.heroClientId);
            matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(matchParameters.heroClientId);
            matchParameters.conditions = ArenaManager.GetConditions();
            matchParameters.maps = MapsManager.GetMapsForMatching();
            // Any mode the awards manager reports as locked is removed, so matching offers only
            // unlocked modes.
            matchParameters.playersCount = 0;

            if (AwardsManager.IsModLocked(ModType.Conquest))
                matchParameters.RemoveWinMode(ModType.Conquest);
            if (AwardsManager.IsModLocked(ModType.Domination))
                matchParameters.RemoveWinMode(ModType.Domination);
            if (AwardsManager.IsModLocked(ModType.KingOfTheHill))
                matchParameters.RemoveWinMode(ModType.KingOfTheHill);

        }

        ///////////////////////////////////
        // Transition
        ///////////////////////////////////

        public override void OnShowBegin() {
            base.OnShowBegin();

            // The console keys module may be missing, so every use is null-checked; it is reset
            // before the grid click so that only defaults and the new selector remain.
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                consoleKeys.Clear();
                consoleKeys.AddDefaults();

            }
            // Selects the profile's current hero through the grid, which fires OnHeroChanged and
            // fills the whole screen.
            grid.OnClick(SocialUtils.GetActive().GetLocalProfile().GetHeroInfo(), true);

            if (consoleKeys != null) {
                // Added after the click so that the selected slot is the one just chosen.
                consoleKeys.AddSelector(grid.GetSelectedSlot().linker, ConsoleKeys.Axis.Horizontal);
            }

            // Skins are shown only once the given campaign map has been completed at any AI
            // complexity.
            skinsComponent.ShowHide(CampaignManager.IsCompleted(
                CampaignManager.GetCampaignMapInfoById(1),
                MapsManager.instance.LoadMap(17007),
                AIComplexity.Any));
        }

        public override void OnWindowActive() {
            base.OnWindowActive();

            // The hero background video plays only while the window is active and pauses when it
            // is not.
            if (heroBackground != null) heroBackground.Play();
        }

        public override void OnWindowInactive() {
            base.OnWindowInactive();

            if (heroBackground != null) heroBackground.Pause();
        }

        /// <summary>
        /// Called by the grid on every pick and again after a shop purchase.
        /// </summary>
        private void OnHeroChanged(HeroInfo heroInfo) {
            SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(heroInfo.clientId);
            WindowSystem.SendManualEvent(heroInfo.race);

            hero.SetInfo(heroInfo);
            if (heroBackground != null) heroBackground.SetMovieTexture(heroInfo.movieTextureResource, () => { heroBackground.Play(); });

            var goButtonState = UpdateGoButton();
            // Exactly one of the go button and the locked caption is shown: the button when the
            // state is true, the caption otherwise.
            goButton.ShowHide(goButtonState);

            // Both caption callbacks go to AfterHeroShop, so the grid and the screen refresh
            // whichever path the shop takes.
            lockedCaption.SetInfo(heroInfo, null, () => { AfterHeroShop(heroInfo); }, () => { AfterHeroShop(heroInfo); });
            lockedCaption.ShowHide(!goButtonState);

            skills.SetInfo(heroInfo);
            skills.Show(AppearanceParameters.Default().ReplaceForced(true).ReplaceResetAnimation(true));

            // Runs last because it reads the hero back from the local profile, which was changed
            // at the top of this method.
            AfterUpdateHero();
        }

        /// <summary>
        /// Rebuilds the grid so that it picks up the purchase, then reapplies the same hero.
        /// </summary>
        private void AfterHeroShop(HeroInfo heroInfo) {
            grid.UpdateList();
            OnHeroChanged(heroInfo);
        }
        #endregion

        public void GoFight() {
            CampaignManager.SetInactive();
            var profile = SocialUtils.GetActive().GetLocalProfile();
            // A fight starts only if the hero can be played and the player has unlimited energy or
            // energy above zero; for example, energy 0 without the flag does nothing.
            var enabled = profile.GetHeroItem().CanPlay() && (profile.HasFlag(BRINOLIO.User.UserFlags.EnergyUnlim) || profile.energy > 0);
            if (enabled) { GoFight_INTERNAL(); }
        }

        /// <summary>
        /// The inspector context menu skips the hero and energy checks and opens the waiting flow
        /// directly.
        /// </summary>
        [UnityEngine.ContextMenu("Go Fight Forced")]
        public void GoFightMenu() { GoFight_INTERNAL(); }
    }
}
