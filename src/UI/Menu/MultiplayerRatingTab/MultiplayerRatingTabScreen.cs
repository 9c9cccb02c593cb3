/*
 * Hero selection tab for rating matches. OnInit builds the match parameters once, from the local
 * profiles, the maps and the unlocked win modes, and wires up the hero grid. Picking a hero stores
 * it on the profile and updates the hero card, background movie and skills. It also shows either
 * the go button or the gold lock panel, and copies the hero and skin indices into the match
 * parameters. GoFight leaves campaign state, checks that the hero is playable and that energy
 * allows a match, then hands the parameters to the waiting flow.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using BRINOLIO.UI.Functions.ShopFunction.Shop;
using BRINOLIO.UI.Menu.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Modules.Controls;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;
using Object = UnityEngine.Object;

namespace BRINOLIO.UI.Menu.MultiplayerRatingTab {
    using Gameplay = BRINOLIO.Gameplay;
    public class MultiplayerRatingTabScreen : MultiplayerRatingTabScreenBase {

        public int heroesGridColumnsCount = 3;
        public LocalizationKey keyNeedGold;

        private ImageComponent heroBackground;
        private HeroesGridComponent grid;
        private HeroInfoComponent hero;
        private GoButtonComponent goButton;
        private GoldLockComponent lockedCaption;
        private SkillsComponent skills;

        /// <summary>
        /// Built in OnInit and reused for every match started from this tab. Afterwards only the
        /// hero and skin fields are updated.
        /// </summary>
        private MultiplayerManager.Matching.Parameters matchParameters;

        public override void OnInit() {

            base.OnInit();

            this.GetLayoutComponent(out this.heroBackground);
            this.GetLayoutComponent(out this.grid);
            this.GetLayoutComponent(out this.hero);
            this.GetLayoutComponent(out this.goButton, LayoutTag.Tag5);
            this.GetLayoutComponent(out this.lockedCaption);
            this.GetLayoutComponent(out this.skills);
            
            this.goButton.SetCallback(this.GoFight);
            
            this.grid.Init(HeroesManager.GetItems(), this.OnHeroChanged);
            this.grid.SetColumnsCount(this.heroesGridColumnsCount);
            
            // Starts from the rating-match preset, and the following lines overwrite the hero,
            // skins and maps.
            this.matchParameters = new MultiplayerManager.Matching.Parameters().FillForRatingMatch();
            this.matchParameters.FillHeroInfos(SocialUtils.GetActive().GetLocalProfiles());
            this.matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            this.matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(this.matchParameters.heroClientId);
            this.matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(this.matchParameters.heroClientId);
            this.matchParameters.maps = MapsManager.GetMapsForMatching();
            this.matchParameters.playersCount = 0;
            
            // Each win mode whose mod is still locked is removed, so matching uses only unlocked
            // modes.
            if (AwardsManager.IsModLocked(Gameplay.Modules.Mods.ModType.Conquest) == true) this.matchParameters.RemoveWinMode(Gameplay.Modules.Mods.ModType.Conquest);
            if (AwardsManager.IsModLocked(Gameplay.Modules.Mods.ModType.Domination) == true) this.matchParameters.RemoveWinMode(Gameplay.Modules.Mods.ModType.Domination);
            if (AwardsManager.IsModLocked(Gameplay.Modules.Mods.ModType.KingOfTheHill) == true) this.matchParameters.RemoveWinMode(Gameplay.Modules.Mods.ModType.KingOfTheHill);

        }

        public override void OnShowBegin() {

            base.OnShowBegin();

            var module = this.GetModule<ConsoleKeys>();
            if (module != null) {
                module.Clear(withSelector: true);
                module.AddDefaults();
            }
            
            // The profile's current hero is selected in the grid first, so the selector below
            // attaches to that hero's slot.
            this.grid.OnClick(SocialUtils.GetActive().GetLocalProfile().GetHeroInfo(), true);

            if (module != null) {
                module.AddSelector(this.grid.GetSelectedSlot().linker);
            }
            
        }

        public GoButtonComponent GetGoButton() {

            return this.goButton;
            
        }

        /// <summary>
        /// Keeps the match hero and its skin indices in step with the profile.
        /// </summary>
        private void AfterUpdateHero() {

            // The skin indices are read for the hero id just assigned, so this line must stay
            // first.
            this.matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            this.matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(this.matchParameters.heroClientId);
            this.matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(this.matchParameters.heroClientId);

        }

        private void GoFight_INTERNAL() {

            this.FlowWaiting(this.matchParameters);

        }

        private void OnCharge() {
            
            
            
        }

        private void OnEnergyChanged(IProfile profile) {

            this.UpdateGoButton();

        }

        private void OnFilterChanged(BRINOLIO.Database.RaceInfo.Race mask) {
            
            this.grid.ApplyFilter(mask);
            
        }

        private bool UpdateGoButton() {

            return this.goButton.UpdateState();

        }

        public override void OnWindowActive() {
            
            base.OnWindowActive();

            // The movie plays only while the window is active, and OnWindowInactive pauses it.
            if (this.heroBackground != null) this.heroBackground.Play();

        }

        public override void OnWindowInactive() {
            
            base.OnWindowInactive();
            
            if (this.heroBackground != null) this.heroBackground.Pause();
            
        }

        private void OnHeroChanged(HeroInfo heroInfo) {

            // The profile is written first because AfterUpdateHero reads it back at the end of
            // this method, which keeps the match parameters on this hero.
            SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(heroInfo.clientId);
            WindowSystem.SendManualEvent<IRaceInfo>(heroInfo.race);

            this.hero.SetInfo(heroInfo);
            // Playback starts once the movie texture has loaded.
            this.heroBackground.SetMovieTexture(heroInfo.movieTextureResource, onLoaded: () => {

                this.heroBackground.Play();

            });

            // One status decides both panels. True shows the go button and hides the lock panel,
            // and false does the reverse.
            var goStatus = this.UpdateGoButton();
            
            this.goButton.ShowHide(goStatus);

            // A purchase through the lock panel re-runs the selection through AfterHeroShop.
            this.lockedCaption.SetInfo(heroInfo, onBuy: () => {

                this.AfterHeroShop(heroInfo);
                
            }, onHire: () => {

                this.AfterHeroShop(heroInfo);
                
            });
            this.lockedCaption.ShowHide(!goStatus);
            
            this.skills.SetInfo(heroInfo);
            // Shown with forced and reset-animation parameters on every hero change.
            this.skills.Show(AppearanceParameters.Default().ReplaceForced(true).ReplaceResetAnimation(true));
            
            this.AfterUpdateHero();

        }

        void AfterHeroShop(HeroInfo heroInfo) {
            
            // The grid list is updated first, then the hero is re-selected so the go button and
            // lock panel are decided again.
            this.grid.UpdateList();
            
            this.OnHeroChanged(heroInfo);

        }
        
        public void GoFight() {

            // Campaign state is made inactive, with its map reset, before the checks, so this
            // happens even when no match starts.
            CampaignManager.SetInactive(onComplete: null, resetMap: true);

            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            // A match starts only if the hero item can play and the player has the
            // unlimited-energy flag or at least one energy. With energy 0 and no flag, the call
            // does nothing more.
            var goStatus = localProfile.GetHeroItem().CanPlay() == true && (localProfile.HasFlag(BRINOLIO.User.UserFlags.EnergyUnlim) == true || localProfile.energy > 0);
            if (goStatus == true) {
                
                this.GoFight_INTERNAL();
                
            }
            
        }

        /// <summary>
        /// Editor context menu entry that skips the hero and energy checks done in GoFight.
        /// </summary>
        [ContextMenu("Go Fight Forced")]
        public void GoFightMenu() {

            this.GoFight_INTERNAL();
            
        }

    }
    
}
