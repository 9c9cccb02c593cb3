/*
 * Shop button that shows the local profile's gems on itself, gold in a second text, and a
 * special-offer marker. Showing it refreshes both values and subscribes to resource changes and
 * starter-pack completion. Hiding unsubscribes from both, so the two calls must stay balanced. The
 * offer marker appears only while the starter pack is available and no shop button has been
 * clicked since the class was loaded.
 */
namespace BRINOLIO.UI.Mobile.Components {

    using UnityEngine.UI.Windows.Components;
    using BRINOLIO.Managers.SocialPlatforms;
    using UnityEngine.UI.Windows;
    using BRINOLIO.Managers;

    public class ShopButtonComponent : DefaultButtonComponent {

        /// <summary>
        /// Static, so a click on any instance hides the offer marker on every instance at its next
        /// update.
        /// </summary>
        static bool specialOfferSeen;

        public TextComponent goldValue;
        public bool immediately;
        public WindowComponent specialOffer;

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            this.UpdateAll();
            this.RegisterEvents();

        }

        public override void OnHideBegin() {
            
            base.OnHideBegin();

            this.UnregisterEvents();
        }

        public void RegisterEvents() {

            var localUser = SocialUtils.GetActive().GetLocalProfile();
            localUser.AddCallback(CallbackEventType.ResourcesChanged, this.UpdateResources);

            PurchasesManager.RegisterStarterPackCompleted(this.UpdateSpecialOffer);

        }

        public void UnregisterEvents() {
            
            var localUser = SocialUtils.GetActive().GetLocalProfile();
            localUser.RemoveCallback(CallbackEventType.ResourcesChanged, this.UpdateResources);

            PurchasesManager.UnregisterStarterPackCompleted(this.UpdateSpecialOffer);

        }

        public void UpdateAll() {

            this.UpdateResources(SocialUtils.GetActive().GetLocalProfile());
            this.UpdateSpecialOffer();
            
        }

		public override void OnClick() {

            base.OnClick();

            specialOfferSeen = true;
            this.UpdateSpecialOffer();

        }

		public void UpdateSpecialOffer() {

			this.specialOffer.ShowHide(specialOfferSeen == false && PurchasesManager.IsStarterPackAvailable() == true);

		}

		public void UpdateResources(IProfile profile) {

            // Animation is on unless immediately is set, and it is configured before the new
            // values are written.
            this.SetValueAnimate(!this.immediately);
            this.goldValue.SetValueAnimate(!this.immediately);

            var localUser = profile as ILocalProfile;
            this.SetValue(localUser.resources.gems);
            this.goldValue.SetValue(localUser.resources.gold);

        }

    }
}
