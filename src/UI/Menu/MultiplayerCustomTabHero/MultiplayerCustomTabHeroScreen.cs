/*
 * Runs the hero-choice step of a custom multiplayer room: a hero grid, the chosen hero's details,
 * skills and background movie, the room's map preview and player slots, and a button that toggles
 * the local ready state. Showing the screen subscribes to room updates, to room destruction and to
 * the top menu's tab-switch check, and hiding removes those subscriptions. Unless closedByEvent is
 * set, hiding also disconnects and destroys the room. Each room update redraws the map and slots,
 * and once every slot is ready it sets closedByEvent and starts the match, so leaving for the
 * fight keeps the room.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;

namespace BRINOLIO.UI.Menu.MultiplayerCustomTabHero {
    using BRINOLIO.Database;
    using BRINOLIO.Database.Managers;
    using BRINOLIO.Gameplay.Modules.Mods;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.Multiplayer;
    using static BRINOLIO.Managers.Multiplayer.MultiplayerManager;
    using BRINOLIO.Menu.MultiplayerCustomTabHero.Components;
    using BRINOLIO.Menu.MultiplayerRatingTab.Components;
    using BRINOLIO.UI.Components.Common;
    using BRINOLIO.UI.Menu.Components;
    using BRINOLIO.UI.Menu.TopMenu;
    using BRINOLIO.User;
    using ME;
    using UnityEngine;
    using BRINOLIO.Managers.SocialPlatforms;

    public class MultiplayerCustomTabHeroScreen : MultiplayerCustomTabHeroScreenBase {

        public int heroesGridColumnsCount = 3;

        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyNeedGold;

        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyQuitText;
        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyQuitYes;
        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyQuitNo;
        public UnityEngine.UI.Windows.Plugins.Localization.LocalizationKey keyDisconnectText;

        ImageComponent heroBackground;
        HeroesGridComponent grid;
        HeroInfoComponent hero;
        BRINOLIO.UI.Components.Common.MapPreviewComponent mapPreview;
        SlotsComponent slots;
        GoButtonComponent goButton;
        GoldLockComponent lockedCaption;
        SkillsComponent skills;

        /// <summary>
        /// Only CheckReadyStates sets this, and it stops the match from being started twice.
        /// GoFight clears it again when the start is refused.
        /// </summary>
        bool closedByEvent; // skip on close
        
        public override void OnInit() {
            base.OnInit();

            this.GetLayoutComponent(out heroBackground);
            this.GetLayoutComponent(out slots);
            this.GetLayoutComponent(out mapPreview);
            this.GetLayoutComponent(out grid);
            this.GetLayoutComponent(out hero);
            // The go button is the only component looked up by a tag, Tag5.
            this.GetLayoutComponent(out goButton, LayoutTag.Tag5);
            this.GetLayoutComponent(out lockedCaption);
            this.GetLayoutComponent(out skills);

            // The go button only flips the local ready state; the match itself starts from
            // CheckReadyStates.
            this.goButton.SetCallback(this.ToggleReady);

            this.grid.Init(HeroesManager.GetItems(), OnHeroChanged);
            this.grid.SetColumnsCount(this.heroesGridColumnsCount);

        }

        public override void OnShowBegin() {
            base.OnShowBegin();

            var consoleKeys = this.GetModule<ConsoleKeys>();
            if (consoleKeys != null) {

                consoleKeys.Clear();
                consoleKeys.AddDefaults();

            }
            
            this.closedByEvent = false;
            
            // Reselects the local profile's current hero each time the screen shows. The console
            // selector is pointed at the selected slot afterwards, so this call has to come first.
            this.grid.OnClick(SocialUtils.GetActive().GetLocalProfile().GetHeroInfo(), forced: true);
            if (consoleKeys != null) {
                consoleKeys.AddSelector(this.grid.GetSelectedSlot().linker);
            }

            var room = CustomGameManager.GetRoom();
            room.RegisterUpdate(this.UpdateAll);
            room.RegisterDestroy(this.OnRoomDestroyed);
            
            // Ready flags are cleared on every show, so players who return here have to press go
            // again.
            room.ResetReadyStates();

            var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            topMenu.RegisterOnAnyTabCheck(this.OnQuitCheck);
            
            // Draws the screen once right away instead of waiting for the room's first update.
            this.UpdateAll();

        }

        public override void OnHideBegin() {
            
            base.OnHideBegin();
            
            var topMenu = WindowSystem.FindOpened<TopMenuScreen>();
            topMenu.UnregisterOnAnyTabCheck(this.OnQuitCheck);
            
            var room = CustomGameManager.GetRoom();
            // The room can be null here, so unregistering is guarded.
            if (room != null) {
                
                room.UnregisterUpdate(this.UpdateAll);
                room.UnregisterDestroy(this.OnRoomDestroyed);

            }
            
            // Leaving for any reason other than a match start disconnects, and the room is
            // destroyed only after the disconnect completes.
            if (this.closedByEvent == false) {
                
                MultiplayerManager.Disconnect(() => {
                    
                    CustomGameManager.DestroyCurrentRoom();
                    
                });
                
            }

        }

        void OnRoomDestroyed() {
            
            // Shows a closeable warning with the disconnect text; its handler reopens the
            // custom-game tab in the top menu.
            this.FlowFunctionInfoFunction(routes => {

                var top = WindowSystem.FindOpened<TopMenuScreen>();
                top.OnTabSelect(top.multiplayerCustomTabIndex, top.multiplayerCustomTabSubIndex);

            }, closeable: true, messageType: MessageType.Warning, this.keyDisconnectText);
            
        }
        
        void OnQuitCheck(System.Action callback) {

            Debug.Log("OnQuitCheck");
            // Inside a room, switching top-menu tabs asks for confirmation first and callback runs
            // only if the player confirms. Outside a room it runs at once.
            if (CustomGameManager.IsInRoom() == true) {
                
                this.FlowFunctionAreYouSureFunction(routes => {

                    callback.Invoke();

                }, this.keyQuitText, this.keyQuitYes, this.keyQuitNo);
                
            } else {
                
                callback.Invoke();
                
            }
            
        }

        public void ToggleReady() {

            var room = CustomGameManager.GetRoom();
            room.ToggleReadyState();

        }

        public void UpdateAll() {

            // The map arrives through a callback, and the room's mode picks which connected group
            // of players to lay out.
            CustomGameManager.GetMap(mapInfo => {

                var mode = CustomGameManager.GetRoom().matchingParameters.GetMode();
                var connectedGroup = MapsManager.GetPlayersConnectedGroup(mapInfo, mode);
                
                this.mapPreview.SetInfo(false, mapInfo, null, null);
                this.slots.SetInfo(connectedGroup);
                // The ready check runs after the slots are rebuilt, so it reads the room's current
                // state.
                CheckReadyStates();

            });

        }


        void CheckReadyStates() {

            if (this.closedByEvent == false) {
                
                if (this.slots.IsAllReady() == true) {

                    this.closedByEvent = true;
                    this.GoFight();
                    
                }
                
            }

        }

        /// <summary>
        /// Pushes the local profile's hero id to the room manager. It runs at the end of every hero
        /// change.
        /// </summary>
        private void AfterUpdateHero() {
                
                CustomGameManager.UpdateHero(SocialUtils.GetActive().GetLocalProfile().heroClientId);

        }

        /// <summary>
        /// Copies the local profiles' hero, skin and building-skin choices into the room's matching
        /// parameters, then opens the waiting flow with them and the room's result.
        /// </summary>
        void GoFight_INTERNAL() {
            
            var room = CustomGameManager.GetRoom();
            room.matchingParameters.FillHeroInfos(SocialUtils.GetActive().GetLocalProfiles());
            room.matchingParameters.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            room.matchingParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(room.matchingParameters.heroClientId);
            room.matchingParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(room.matchingParameters.heroClientId);
            
            this.FlowWaiting(room.matchingParameters, room.matchingResult);
            
        }

        void OnCharge() {
            
        }

        void OnEnergyChanged(IProfile profile) {
            this.UpdateGoButton();
        }

        void OnFilterChanged(RaceInfo.Race mask) {

            this.grid.ApplyFilter(mask);

        }

        /// <summary>
        /// In OnHeroChanged the result decides whether the go button or the locked caption is
        /// shown.
        /// </summary>
        bool UpdateGoButton() {

            return this.goButton.UpdateState();

        }

        public override void OnWindowActive() {
            
            base.OnWindowActive();

            if (this.heroBackground != null) this.heroBackground.Play();
            
        }

        public override void OnWindowInactive() {
            
            base.OnWindowInactive();

            if (this.heroBackground != null) this.heroBackground.Pause();
            
        }

        /// <summary>
        /// Makes a hero current: stores its id in the editable local profile, broadcasts its race,
        /// fills in its details, plays its movie once loaded, and swaps between the go button and
        /// the locked caption.
        /// </summary>
        void OnHeroChanged(HeroInfo heroInfo) {

            SocialUtils.GetActive().GetLocalProfileForEdit().SetHeroClientId(heroInfo.clientId);
            
            WindowSystem.SendManualEvent<IRaceInfo>(heroInfo.race, false);
            this.hero.SetInfo(heroInfo, forced: false);
            this.heroBackground.SetMovieTexture(heroInfo.movieTextureResource, onLoaded: () => this.heroBackground.Play());
            
            var isUnlocked = this.UpdateGoButton();
            this.goButton.ShowHide(show: isUnlocked);
            // Both caption callbacks refresh the grid and run this method again for the same hero,
            // so the lock state is checked again after the caption's actions.
            this.lockedCaption.SetInfo(heroInfo, null, () => {

                this.AfterHeroShop(heroInfo);

            }, () => {

                this.AfterHeroShop(heroInfo);
                
            });
            this.lockedCaption.ShowHide(!isUnlocked);
            
            this.skills.SetInfo(heroInfo);
            this.skills.Show(AppearanceParameters.Default().ReplaceForced().ReplaceResetAnimation());

            // Update local manager
            this.AfterUpdateHero();
            
        }

        void AfterHeroShop(HeroInfo heroInfo) {
            this.grid.UpdateList();
            this.OnHeroChanged(heroInfo);
        }

        /// <summary>
        /// Starts the match only if the hero can be played and energy is unlimited or above zero;
        /// otherwise nothing happens and closedByEvent is cleared so a later update can retry.
        /// </summary>
        public void GoFight() {

            // The campaign is marked inactive before the checks, even when the match does not
            // start.
            CampaignManager.SetInactive();

            var profile = SocialUtils.GetActive().GetLocalProfile();
            var isHeroUnlocked = profile.GetHeroItem().CanPlay();
            // True with the unlimited-energy flag or with energy above zero. For example, energy 0
            // without the flag blocks the start.
            var resetOnly = profile.HasFlag(UserFlags.EnergyUnlim) || profile.energy > 0;
            if (isHeroUnlocked == false || resetOnly == false) this.closedByEvent = false;
            if (isHeroUnlocked == true) {

                if (resetOnly == true) {

                    this.GoFight_INTERNAL();

                }
                
            }
            
        }

        /// <summary>
        /// Editor context-menu entry that starts the match without the hero and energy checks and
        /// without setting closedByEvent.
        /// </summary>
        [ContextMenu("Go Fight Forced")]
        public void GoFightMenu() {
            
            this.GoFight_INTERNAL();
            
        }

    }

}
