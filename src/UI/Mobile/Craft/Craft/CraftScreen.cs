/*
 * Shows the craft view for one hero and runs its purchase or upgrade through the server. The view
 * holds a cost button, craft progress, and either the souls needed at level 0 or the hero's cards.
 * The hero comes in through OnParametersPass before the screen shows. OnInit wires the layout
 * components and pauses; ShowAfterAnimation resumes. While shown, SetInfo redraws everything from
 * the local profile whenever its hero level, charge, souls or resources change. DoCraft checks
 * connectivity and gold, then sends the craft request; on success it opens the upgraded screen and
 * reloads the profile to redraw.
 */
namespace BRINOLIO.UI.Mobile.Craft.Craft {
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using BRINOLIO.UI.Mobile.Craft.Craft.Components;
    using BRINOLIO.UI.Mobile.MainMenu;
    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.ServerApi;

    public class CraftScreen : CraftScreenBase {

        public LocalizationKey keyButtonUpgrade;
        public LocalizationKey keyButtonBuy;
        public LocalizationKey keyTextCards;
        public LocalizationKey keyTextSouls;

        [System.NonSerialized]
        public ButtonComponent backButton;
        [SerializeField]
        ShopButtonComponent resourcesButton;
        [System.NonSerialized]
        public CraftComponent craftComponent;
        [System.NonSerialized]
        public CostButtonComponent craftButton;
        [System.NonSerialized]
        public SoulsComponent souls;
        [SerializeField]
        TextComponent text;
        [SerializeField]
        CardsComponent cards;
        [SerializeField]
        HeroViewComponent heroView;

        /// <summary>
        /// Hero being crafted, set by OnParametersPass and read by every SetInfo and DoCraft call,
        /// so it must be set before the screen shows.
        /// </summary>
        ProfileHero profileHero;

        public CraftScreen() {

        }

        public void OnParametersPass(ProfileHero profileHero) {

            this.profileHero = profileHero;
            
        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent(out backButton, LayoutTag.ROOT);
            backButton.SetCallback(this.events.backButtonBehaviour.Call);

            this.GetLayoutComponent(out craftButton, LayoutTag.ROOT);
            
            // Common
            this.GetLayoutComponent(out resourcesButton, LayoutTag.ROOT);
            this.GetLayoutComponent(out craftComponent, LayoutTag.ROOT);
            this.GetLayoutComponent(out heroView, LayoutTag.ROOT);
            this.GetLayoutComponent(out text, LayoutTag.ROOT);
            this.GetLayoutComponent(out cards, LayoutTag.ROOT);
            this.GetLayoutComponent(out souls, LayoutTag.ROOT);
            // Kept hidden at start because SetInfo picks between the souls and cards panels by
            // hero level.
            souls.showOnStart = false;

            resourcesButton.immediately = true;
            resourcesButton.SetCallback(this.DoOpenShop);
            
            this.Pause();

        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            this.UpdateAll();

            // Registered after the first redraw and removed again in OnHideBegin, so each show and
            // hide pair adds and removes the four callbacks once.
            this.RegisterEvents();
            
        }

        public override void OnHideBegin()
        {

            base.OnHideBegin();

            this.UnregisterEvents();

        }

        public void ShowAfterAnimation() {

            this.Resume();
            
        }

        #region UpdateData

        /// <summary>
        /// All four profile events route to SetInfo, which redraws the whole screen rather than
        /// only the changed part.
        /// </summary>
        public void RegisterEvents() {

            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            localProfile.AddCallback(CallbackEventType.HeroLevelChanged, this.SetInfo);
            localProfile.AddCallback(CallbackEventType.HeroChargeChanged, this.SetInfo);
            localProfile.AddCallback(CallbackEventType.HeroSoulsChanged, this.SetInfo);
            localProfile.AddCallback(CallbackEventType.ResourcesChanged, this.SetInfo);

        }

        public void UnregisterEvents() {

            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            localProfile.RemoveCallback(CallbackEventType.HeroLevelChanged, this.SetInfo);
            localProfile.RemoveCallback(CallbackEventType.HeroChargeChanged, this.SetInfo);
            localProfile.RemoveCallback(CallbackEventType.HeroSoulsChanged, this.SetInfo);
            localProfile.RemoveCallback(CallbackEventType.ResourcesChanged, this.SetInfo);

        }

        public void UpdateAll() {

            // The active platform's local profile is read fresh on each call, so it picks up the
            // profile installed by SetLocalProfile after a craft.
            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());

        }

        public void SetInfo(IProfile profile) {

            // The same profile seen as ILocalProfile; it is null when the event passes a profile
            // of another type, and the cards panel and craft callback receive it as it is.
            var myProfile = profile as ILocalProfile;
            
            // Cost and experience come from the current level and are captured by the craft button
            // callback below, so a level change must run SetInfo again to refresh them.
            var craftGoldCost = CraftManager.GetGoldCost(this.profileHero.level);
            var craftExpReceive = CraftManager.GetExp(this.profileHero.level);

            this.heroView.SetInfo(this.profileHero.info, null);

            this.craftComponent.SetInfo(profile, this.profileHero);

            this.craftButton.SetInfo(craftGoldCost);
            this.craftButton.SetText(this.profileHero.level <= 0 ? this.keyButtonBuy : this.keyButtonUpgrade);
            // A negative gold cost hides the button: cost 500 shows it, cost -1 hides it.
            this.craftButton.ShowHide(craftGoldCost >= 0);
            this.craftButton.SetCallback(() => {

                this.DoCraft(myProfile as LocalProfile, craftExpReceive, craftGoldCost);

            });

            // The button stays visible but disabled when IsUpgradeAvailable is false, so the cost
            // remains readable.
            this.craftButton.SetEnabledState(this.profileHero.IsUpgradeAvailable());
            
            // Exactly one of the two panels is shown: level 0 gets souls with the souls text, and
            // any other level, negative included, gets cards with the cards text.
            if (this.profileHero.level == 0) {

                this.souls.Show();
                this.cards.Hide();
                this.souls.SetInfo(this.profileHero);
                this.text.SetText(this.keyTextSouls);

            } else {

                this.cards.Show();
                this.souls.Hide();
                this.cards.SetInfo(myProfile, this.profileHero);
                this.text.SetText(this.keyTextCards);

            }

        }
        #endregion

        #region Actions

        public void DoOpenShop() {

            Debug.Log("DoOpenShop");
            // Hides this screen first, then switches the main menu to the shop, so a
            // MainMenuScreen must already be open.
            this.Hide();
            var mainMenu = WindowSystem.FindOpened<MainMenuScreen>();
            mainMenu.MoveToShop(null);

        }

        public void DoCraft(LocalProfile myProfile, int craftExpReceive, int craftGoldCost) {

            Debug.Log("DoCraft: " + craftExpReceive);

            if (SocialUtils.IsOfflineMode() == true) {

                BaseManager<OfflineManager>.instance.ShowNoInternet(1f);

            } else {

                // When gold is short, the gold shop opens with the shortfall and a callback that
                // retries DoCraft with the same arguments; cost 500 with 320 gold passes 180.
                if (myProfile.resources.gold < craftGoldCost) {
                    
                    Debug.Log("Not enough gold");
                    WindowSystem.Show<BRINOLIO.UI.Mobile.ShopBuyGold.ShopBuyGoldScreen>(x => x.OnParametersPass(craftGoldCost - myProfile.resources.gold, true, () => {
                        this.DoCraft(myProfile, craftExpReceive, craftGoldCost);
                    }));
                    
                } else {

                    // The loader stays up through both the craft request and the profile reload,
                    // and each path that ends the flow hides it.
                    WindowSystem.ShowAsyncLoader(() => {

                        NetworkManager.Craft(this.profileHero.info.clientId, response => {

                            // Because || short-circuits, HeroLevelUp runs only when the response
                            // has no error, and a false result from it is handled the same way as
                            // a server error.
                            if (response.WithError() == true || myProfile.HeroLevelUp(this.profileHero.info) == false) {

                                WindowSystem.HideAsyncLoader();
                                Debug.LogError("Failed: " + response.error.text + ", may be it because of Profile::HeroLevelUp failed");
                                
                            } else {
                                
                                // Update Profile to get updated heroes, resources etc.
                                WindowSystem.Show<BRINOLIO.UI.Mobile.Craft.HeroUpgraded.HeroUpgradedScreen>(x => x.OnParametersPass(this.profileHero));
                                // After the upgraded screen opens, the full profile is fetched and
                                // installed as the active local profile, then UpdateAll redraws
                                // from it; on a fetch error only the loader is hidden and the
                                // screen keeps its current data.
                                NetworkManager.GetProfile(profileResponse => {

                                    WindowSystem.HideAsyncLoader();
                                    if (profileResponse.WithError() == false) {

                                        SocialUtils.GetActive().SetLocalProfile(profileResponse.data);
                                        this.UpdateAll();
                                        
                                    }

                                });

                            }

                        });

                    });

                }

            }

        }

        #endregion

    }

    public class CraftScreenBase : CraftContainer {

    }

}
