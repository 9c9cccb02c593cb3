/*
 * Offers to buy a given amount of gold with gems, showing the gold amount and its gem cost and
 * keeping the button state in step with the player's resources. OnParametersPass stores the gold
 * amount, a shop fallback flag and a completion action. OnShowBegin fills the view and subscribes
 * SetInfo to resource changes on local profile 0; OnHideBegin removes that subscription and drops
 * the action. DoChange either runs the server purchase behind a loader and then updates the local
 * profile, or, when gems are short and the fallback flag is set, asks for confirmation and moves
 * the main menu to its shop.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.MainMenu;
using BRINOLIO.UI.Mobile.ShopConfirmation;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.StateMachine;
using UnityEngine.UI.Windows.Plugins.StateMachine.Custom;

namespace BRINOLIO.UI.Mobile.ShopBuyGold {

    public class ShopBuyGoldScreen : ShopBuyGoldScreenBase {

        public LocalizationKey keyQuestion;
        public LocalizationKey gotoShopText;

        private ButtonComponent backButton;
        private TextComponent text;
        private ButtonComponent button;
        private int gold;
        /// <summary>
        /// When true, the button stays enabled without enough gems, so that DoChange can route to
        /// the shop instead.
        /// </summary>
        private bool gotoShopIfNoGems;
        /// <summary>
        /// Invoked after a successful purchase, before the window hides.
        /// </summary>
        private System.Action onChanged;

        public void OnParametersPass(int gold, bool gotoShopIfNoGems, System.Action onChanged) {

            this.gotoShopIfNoGems = gotoShopIfNoGems;
            this.gold = gold;
            this.onChanged = onChanged;

        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent(out text, LayoutTag.Tag0);
            this.GetLayoutComponent(out backButton, LayoutTag.Tag7);

            backButton.SetCallback(this.events.backButtonBehaviour.Call);

            this.GetLayoutComponent(out button, LayoutTag.Tag5);
            button.SetCallback(this.DoChange);

        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            this.UpdateAll();
            this.RegisterEvents();

        }

        public override void OnHideBegin() {
            
            base.OnHideBegin();

            UnregisterEvents();

        }

        public void RegisterEvents() {

            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            profile.AddCallback(CallbackEventType.ResourcesChanged, this.SetInfo);

        }

        public void UnregisterEvents() {

            var profile = SocialUtils.GetActive().GetLocalProfile(0);
            profile.RemoveCallback(CallbackEventType.ResourcesChanged, this.SetInfo);

            // Because the action is dropped here, showing the screen again without
            // OnParametersPass will not call it.
            this.onChanged = null;

        }

        public void UpdateAll() {

            this.SetInfo(SocialUtils.GetActive().GetLocalProfile(0));

        }

        public void SetInfo(IProfile profile) {

            var localProfile = profile as ILocalProfile;

            // The cost is recomputed on every resource change. The text shows the gold amount and
            // the button shows the gem cost.
            var cost = Math.GoldToGems(this.gold);

            text.SetText(this.keyQuestion, this.gold);
            button.SetValue(cost);

            // Enabled when gems cover the cost, or in all cases when the shop fallback is allowed.
            button.SetEnabledState(this.gotoShopIfNoGems || localProfile.resources.gems >= cost);

        }

        public void DoChange() {

            var gems = Math.GoldToGems(this.gold);
            var profile = SocialUtils.GetActive().GetLocalProfileForEdit(0);
            // Gems are checked again at click time against the editable profile, not taken from
            // the button state.
            if (profile.resources.gems >= gems) {

                WindowSystem.ShowAsyncLoader(() => {

                    NetworkManager.BuyShopGold(this.gold, (resp) => {

                        WindowSystem.HideAsyncLoader();

                        // Local resources change only inside the server response: gems go down by
                        // the cost and gold goes up by the requested amount.
                        profile.SubtractResources(new CostResources() { gems = gems });
                        profile.AddResources(new CostResources() { gold = this.gold });

                        if (this.onChanged != null) this.onChanged();

                        this.Hide();

                    });

                });

            } else if (this.gotoShopIfNoGems == true) {

                WindowSystem.Show<ShopConfirmationScreen>((x) => {

                    x.OnParametersPass(true, this.gotoShopText, (result) => {

                        if (result == true) {

                            // The result of FindOpened is used directly. All other windows are
                            // hidden first, and then the main menu switches to its shop.
                            var mainMenu = WindowSystem.FindOpened<MainMenuScreen>();
                            WindowSystem.HideAll(mainMenu, () => {

                                mainMenu.MoveToShop();

                            });

                        }

                    });

                });

            } else {

                Debug.LogError("No Gems");

            }

        }

    }

    public class ShopBuyGoldScreenBase : MobileContainer { }

}
