/*
 * Shows a hero's skill tabs and skill charges, and handles buying a refill with gems. SetInfo
 * caches the profile and the hero, and returns early when the hero or its charges are null.
 * Otherwise it fills the tabs, the count text and two progress bars; for unlimited charges both
 * bars are full and use unlimColor. The refill button shows the gem price and is enabled only when
 * that price is above zero. DoRecharge relies on the profile and hero that SetInfo cached.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class CraftComponent : WindowComponent {
        #region components
        public TabsComponent tabs;
        public WindowComponent chargesContainer;
        public TextComponent skillsValue;
        public ProgressComponent progressCurrent;
        public ProgressComponent progressOverall;
        public ButtonComponent refillButton;
        #endregion

        #region variables
        public Color unlimColor;
        public Color chargeColor;
        /// <summary>
        /// The passed profile cast to LocalProfile, or null when it is not one.
        /// </summary>
        private LocalProfile profile;
        private ProfileHero profileHero;
        #endregion

        #region public methods
        public void SetInfo(IProfile profile, ProfileHero profileHero) {
            this.profile = profile as LocalProfile;
            this.profileHero = profileHero;
            if (this.profileHero == null || this.profileHero.charges == null) {
                return;
            }

            this.tabs.SetInfo(profile, profileHero);
            var maxCharges = profileHero.charges.countMax;
            var costOne = profileHero.charges.GetCostOneSeconds();

            this.skillsValue.SetText(string.Format("{0}/{1}", profileHero.charges.count, maxCharges));
            this.chargesContainer.ShowHide(profileHero.level > 0);
            if (profileHero.charges.IsUnlimited() == true) {
                this.progressCurrent.SetValue(1f);
                this.progressOverall.SetValue(1f);
                this.progressCurrent.SetColor(this.unlimColor);
                this.progressOverall.SetColor(this.unlimColor);
                this.refillButton.SetDisabled();
            } else {
                // Both bars are given delegates over profileHero.charges rather than fixed
                // numbers. The current bar takes the remainder of elapsed seconds over one
                // charge's seconds and divides it by that cost.
                this.progressOverall.SetValue(() => profileHero.charges.count / (float)maxCharges);
                this.progressCurrent.SetValue(() => (profileHero.charges.secMax - profileHero.charges.sec) % costOne / costOne);
                this.progressCurrent.SetColor(this.chargeColor);
                this.progressOverall.SetColor(this.chargeColor);
                this.refillButton.SetEnabled();
            }

            // The price is gems per charge times GetRemaining(); for example, 5 gems and 3
            // remaining cost 15.
            var rechargeCost = CraftManager.GetGemsPerCharge() * profileHero.charges.GetRemaining();
            if (rechargeCost > 0) {
                this.refillButton.SetValue(rechargeCost);
            } else {
                this.refillButton.SetHyphenSymbol();
            }

            this.refillButton.SetEnabledState(rechargeCost > 0);
            this.refillButton.SetCallback(this.DoRecharge);
        }
        #endregion

        #region private methods
        private void DoRecharge() {
            Debug.Log("DoRecharge");
            // The price is recomputed at the moment of the tap rather than reused from SetInfo.
            var remain = this.profileHero.charges.GetRemaining();
            var rechargeCost = CraftManager.GetGemsPerCharge() * remain;
            if (this.profile.resources.gems >= rechargeCost) {
                // Disabled while the request is pending and enabled again when any response
                // arrives.
                this.refillButton.SetDisabled();
                NetworkManager.CraftCharge(response => {
                    this.refillButton.SetEnabled();
                    if (response.WithError() == false) {
                        Debug.Log($"SubtractResources: {rechargeCost}");
                        this.profile.SubtractResources(new CostResources() { gems = rechargeCost });
                        this.profile.SetHeroesChargeMax(this.profileHero.info.clientId);
                    } else {
                        Debug.LogError($"{response.error.text} :: {response.error.code}");
                    }
                });
            } else {
                // With too few gems, the shop prompt is shown and no request is sent.
                PurchasesManager.ShowGoToShopRequest();
            }
        }
        #endregion
    }
}
