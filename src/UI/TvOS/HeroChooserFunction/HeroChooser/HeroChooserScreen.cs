/*
 * A hero-picking screen that exposes a Result telling the caller why it closed. The type passed
 * in, or Rating when none is passed, picks the path. Custom registers for room updates and
 * destruction and makes the go button toggle readiness. The other types build rating match
 * parameters and make the go button start a fight. Picking a hero saves it to the local profile,
 * refreshes the header, skills, image and go or locked controls, then pushes the hero to the room
 * or to matchParameters. OnInit must run before showing, since it resolves the components.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Menu.MultiplayerRatingTab.Components;
using ME;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.TopMenu.Components;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization.Resolver;
using static BRINOLIO.Database.RaceInfo;
using Rewired;
using BRINOLIO.Managers;
using BRINOLIO.UI.Menu.Components;
using BRINOLIO.Menu.MultiplayerCustomTabHero.Components;
using BRINOLIO.Menu.TopMenu;
using BRINOLIO.UI.Switch.Profile;
using BRINOLIO.Switch.Components;
using BRINOLIO.TvOS.HeroChooserFunction.HeroChooser.Components.Skills;
using UnityEngine.UI.Windows.Modules.Effects;

namespace BRINOLIO.UI.TvOS.HeroChooserFunction.HeroChooser {
    using UnityEngine.UI;

    public class HeroChooserScreen : HeroChooserScreenBase, IConsoleSelector {

        /// <summary>
        /// Reset to all false at each show, so flags from an earlier visit never leak into the next
        /// result.
        /// </summary>
        public struct Result {

            public bool onBackButton;
            public bool closedByEvent;
            public bool disconnected;
            public bool goOut;

        }

        public enum Type : byte {

            Rating = 0,
            Custom = 1,
            Arena = 2,

        }

        BRINOLIO.TvOS.HeroChooserFunction.HeroChooser.Components.Skills.SkillsComponent skills;
        TextComponent heroHeader;
        HeroesGridComponent grid;
        SlotsComponent customSlots;
        GoButtonComponent goButton;
        GoldLockComponent lockedCaption;
        ImageComponent hero;
        
        ProfilePanelComponent profile;

        Type type;
        public Result result;
        /// <summary>
        /// Built only for non-Custom types; its hero id follows each hero change through
        /// AfterUpdateHero.
        /// </summary>
        public MultiplayerManager.Matching.Parameters matchParameters;

        public void OnParametersPass(Type type) {

            this.type = type;

        }

        public override void OnEmptyPass() {

            base.OnEmptyPass();
            this.type = Type.Rating;

        }

        public override void OnInit () {
            
            base.OnInit();

            this.GetLayoutComponent(out heroHeader, LayoutTag.Desktop);
            this.GetLayoutComponent(out skills, LayoutTag.Desktop);
            this.GetLayoutComponent(out grid, LayoutTag.Desktop);
            this.GetLayoutComponent(out customSlots, LayoutTag.Desktop);
            this.GetLayoutComponent(out goButton, LayoutTag.Desktop);
            this.GetLayoutComponent(out lockedCaption, LayoutTag.Desktop);
            this.GetLayoutComponent(out hero, LayoutTag.Desktop);
            this.GetLayoutComponent(out profile, LayoutTag.Desktop);
            
            // The grid reports selections to OnHeroChanged, which drives all the per-hero
            // refreshes.
            grid.Init(HeroesManager.GetItems(), this.OnHeroChanged, HeroesGridComponent.GenerateType.None);
            
            this.events.backButtonBehaviour.SetCallback(this.OnBackAction);

        }

        public IWindowNavigation GetNavigationDefault() {

            return this.goButton;

        }

        private void OnBackAction() {

            // Set before returning so the caller can tell a back press from the other exits.
            this.result.onBackButton = true;
            this.FlowFunctionReturn(true);

        }

        public override void OnShowBegin () {
            
            base.OnShowBegin();

            this.result = new Result();

            profile.SetInfo(SocialUtils.GetActive().GetLocalProfile(), show: true);
            
            if (this.type == Type.Custom) {
                
                var room = CustomGameManager.GetRoom();
                room.RegisterUpdate(this.UpdateAll);
                room.RegisterDestroy(this.OnRoomDestroyed);
                // Readiness is cleared on every show, so the player must confirm again after
                // returning.
                room.ResetReadyStates();
                
                goButton.SetCallback(this.ToggleReady);
                
            } else {
                
                // The hero id is copied from the profile now; later picks update it in
                // AfterUpdateHero.
                this.matchParameters = new MultiplayerManager.Matching.Parameters().FillForRatingMatch();
                this.matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;

                goButton.SetCallback(this.GoFight);
                
            }
            
            grid.OnClick(SocialUtils.GetActive().GetLocalProfile().GetHeroInfo(), true);
            this.goButton.SetEnergyState(true);
            
        }

        public override void OnShowEnd () {
            
            base.OnShowEnd();
            
            // Without the ConsoleKeys module there is no console back button or default selector,
            // and only an error is logged.
            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {
                
                consoleKeys.Clear(true);
                consoleKeys.AddBackButton(this.OnBackAction);
                
                consoleKeys.RegisterInput(() => {

                    // When input is active, navigation starts on the go button and moves
                    // vertically.
                    consoleKeys.AddSelector(this.GetNavigationDefault(), ConsoleKeys.Axis.Vertical);

                });

                consoleKeys.RegisterNoInput(() => {

                });

                consoleKeys.ChangeInput();
                
            } else {
                
                Debug.LogError("No ConsoleKeys module found");
                
            }

        }

        void OnRoomDestroyed() {

            // Set so the caller can treat a vanished room as a disconnect rather than a back
            // press.
            this.result.disconnected = true;
            this.FlowFunctionReturn(true);

        }

        public void ToggleReady() {

            var room = CustomGameManager.GetRoom();
            room.ToggleReadyState();

        }
        
        public void UpdateAll() {

            // Slots and ready checks run inside the map callback, so they use that map's connected
            // group for the room's current mode.
            CustomGameManager.GetMap(mapInfo => {

                var mode = CustomGameManager.GetRoom().matchingParameters.GetMode();
                var connectedGroup = MapsManager.GetPlayersConnectedGroup(mapInfo, mode);

                customSlots.SetInfo(connectedGroup);
                
                this.CheckReadyStates();

            });

        }

        void CheckReadyStates() {
            
            // Example: with all slots ready and energy 3, the first update sets the flag and
            // fights, and any later update stops here.
            if (this.result.closedByEvent == true) return;
            if (this.customSlots.IsAllReady() == false) return;

            // Without energy or with a locked hero, GoFight would decline, so the guard stays
            // clear and a later update can try again.
            var profile = SocialUtils.GetActive().GetLocalProfile();
            if (profile.GetHeroItem().CanPlay() == false || profile.energy <= 0) return;

            // Set before GoFight so a re-entrant update returns early.
            this.result.closedByEvent = true;
            this.GoFight();
        }
        
        void AfterUpdateHero() {

            // Custom games report the new hero to the room; the other types only store it in
            // matchParameters.
            if (this.type == Type.Custom) {
                
                CustomGameManager.UpdateHero(SocialUtils.GetActive().GetLocalProfile().heroClientId);
                
            } else {

                this.matchParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
                
            }

        }

        void GoFight_INTERNAL() {
            
            this.FlowFunctionReturn(true);
                
        }

        void OnHeroHireChanged(IProfile profile) {

            this.OnHeroChanged(profile.GetHeroInfo());

        }

        void OnEnergyChanged(IProfile profile) {

            this.UpdateGoButton();

        }

        void OnFilterChanged(Race mask) {

            grid.ApplyFilter(mask);

        }

        bool UpdateGoButton() {

            return goButton.UpdateState();

        }

        void OnHeroChanged(HeroInfo heroInfo) {
            
            // The pick is saved to the profile first, because the skills refresh and
            // AfterUpdateHero read the hero back from the profile.
            SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(heroInfo.clientId);
            WindowSystem.SendManualEvent<IRaceInfo>(heroInfo.race, false);
            
            this.heroHeader.SetText(heroInfo.title);
            skills.SetInfo(heroInfo, SocialUtils.GetActive().GetLocalProfile().GetHeroItem());
            hero.SetImage(heroInfo.mainTextureResource);

            // Slots show only for Custom games with an active room; rating and arena picks hide
            // them.
            if (this.type == Type.Custom == true && CustomGameManager.IsInRoom() == true) {
                
                this.customSlots.Show();
                
            } else {
                
                this.customSlots.Hide();
                
            }

            // The go button and the locked caption are exclusive: the state from UpdateState shows
            // one and hides the other.
            var buttonState = this.UpdateGoButton();
            goButton.ShowHide(buttonState);
            this.lockedCaption.SetInfo(heroInfo, () => {

                // Leaving for the campaign flags goOut and hides the screen with false, unlike the
                // other exits.
                this.FlowCampaignGrid();
                this.result.goOut = true;
                this.FlowHideFunctionReturn(false);

            }, () => {

                // Both remaining callbacks refresh the grid and re-run OnHeroChanged for the same
                // hero, so the grid and controls pick up any change.
                this.AfterHeroShop(heroInfo);

            }, () => {

                this.AfterHeroShop(heroInfo);

            });
            lockedCaption.ShowHide(!buttonState);

            this.AfterUpdateHero();

        }

        void AfterHeroShop(HeroInfo heroInfo) {
            
            this.grid.UpdateList();
            this.OnHeroChanged(heroInfo);
            
        }

        public void GoFight() {
            
            var profile = SocialUtils.GetActive().GetLocalProfile();

            // Example: a playable hero with 0 energy fails this check, so pressing go does nothing
            // and the screen stays open.
            var state = profile.GetHeroItem().CanPlay() == true && profile.energy > 0;
            if (state == true) {
                
                this.GoFight_INTERNAL();
                   
            }

        }

    }

}
