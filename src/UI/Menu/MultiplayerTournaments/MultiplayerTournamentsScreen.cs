/*
 * Drives the tournament screen: picking a hero, gating it by experience, and one button that
 * registers, unregisters or starts a fight. OnInit resolves the layout components and points the
 * go button at GoFight. It sends grid selections to OnHeroChanged and binds the tournament panel
 * with UpdateView as its change callback. On show, the hero stored in the local profile is clicked
 * again in the grid with forced set. UpdateView derives the button label and the panel's
 * visibility from registration and readiness to match. It runs after hero changes, GoFight, panel
 * data changes and localization changes.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Menu.MultiplayerTournaments.Components;
using BRINOLIO.UI.Menu.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.Menu.MultiplayerTournaments {

    public class MultiplayerTournamentsScreen : MultiplayerTournamentsScreenBase {

        public LocalizationKey keyNeedExperience;
        public LocalizationKey keyButtonRegister;
        public LocalizationKey keyButtonUnregister;
        public LocalizationKey keyButtonFight;
        
        private HeroesGridComponent grid;
        private HeroInfoComponent hero;
        private GoButtonComponent goButton;
        private TextComponent lockedCaption;
        private TournamentComponent tournament;
        
        public override void OnInit() {
            
            base.OnInit();
            
            // These lookups must come first: the forced refresh inside tournament.Init invokes
            // UpdateView, which already uses the tournament and goButton fields.
            this.GetLayoutComponent(out this.grid);
            this.GetLayoutComponent(out this.hero);
            this.GetLayoutComponent(out this.goButton);
            this.GetLayoutComponent(out this.lockedCaption);
            this.GetLayoutComponent(out this.tournament);
            
            this.goButton.SetCallback(this.GoFight);

            this.grid.Init(HeroesManager.GetItems(), this.OnHeroChanged);
            
            this.tournament.Init(TournamentsManager.GetCurrentTournament(), this.UpdateView, this.OpenGrid);
            
        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            // OnShowEnd repeats this same forced click of the profile's stored hero.
            this.grid.OnClick(SocialUtils.GetActive().GetLocalProfile().GetHeroInfo(), forced: true);
            
        }

        public override void OnShowEnd() {
            base.OnShowEnd();

            this.grid.OnClick(SocialUtils.GetActive().GetLocalProfile().GetHeroInfo(), forced: true);
        }

        public void OpenGrid() {

            this.FlowMultiplayerTournamentsGrid();

        }

        private void OnFilterChanged(RaceInfo.Race mask) {
            
            this.grid.ApplyFilter(mask);
            
        }

        private void OnHeroChanged(HeroInfo heroInfo) {
            
            // The choice is written through the editable profile, while the experience check below
            // reads GetLocalProfile.
            SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(heroInfo.clientId);

            WindowSystem.SendManualEvent(heroInfo.race);

            this.hero.SetInfo(heroInfo);

            // A hero is usable only when the player's experience is at least the hero's minimum.
            // For example, experience 500 against a minimum of 800 gives false, which hides the go
            // button and shows the caption with the level for 800 experience.
            var state = SocialUtils.GetActive().GetLocalProfile().experience >= heroInfo.experienceMin.Get();
            this.goButton.ShowHide(state);
            this.goButton.SetGoButtonState(state);

            // The caption is visible exactly when the go button is hidden.
            this.lockedCaption.ShowHide(state == false);
            this.lockedCaption.SetText(this.keyNeedExperience, Math.GetLevelFromExperience(heroInfo.experienceMin.Get()));

            // UpdateView can still hide the button (not registered but ready to match), but it
            // never shows it again.
            this.UpdateView();

        }

        /// <summary>
        /// One button covers three actions. When not registered, it registers. When registered but
        /// not ready, it unregisters. When registered and ready, it stores the selected hero and
        /// opens the waiting flow. UpdateView then relabels the button for the new state.
        /// </summary>
        public void GoFight() {

            if (TournamentsManager.IsRegisteredPlayer() == true) {

                if (TournamentsManager.IsReadyToMatch() == true) {
                    
                    // The grid's current selection is written again right before the match, so the
                    // fight uses the hero shown on screen.
                    SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(this.grid.GetSelected().clientId);
                    this.FlowWaiting();
                    
                } else {

                    TournamentsManager.UnregisterPlayer();

                }

            } else {
                
                TournamentsManager.RegisterPlayer();

            }
            
            this.UpdateView();

        }

        /// <summary>
        /// When registered, the panel is shown and the label is Fight if ready, else Unregister.
        /// When not registered, the panel is shown only if not ready; if ready the button is
        /// hidden, otherwise it reads Register.
        /// </summary>
        public void UpdateView() {

            if (TournamentsManager.IsRegisteredPlayer() == true) {

                this.tournament.SetState(true);
                
                if (TournamentsManager.IsReadyToMatch() == true) {
                    
                    this.goButton.SetText(this.keyButtonFight);
                    
                } else {
                    
                    this.goButton.SetText(this.keyButtonUnregister);
                    
                }

            } else {

                var state = TournamentsManager.IsReadyToMatch() == false;
                this.tournament.SetState(state);

                if (TournamentsManager.IsReadyToMatch() == true) {
                    
                    this.goButton.ShowHide(false);
                    
                } else {
                    
                    this.goButton.SetText(this.keyButtonRegister);

                }

            }

        }

        public override void OnLocalizationChanged() {
            
            base.OnLocalizationChanged();
            
            // Button labels are set from localization keys, so they are re-applied here.
            this.UpdateView();

        }

    }
    
}
