/*
 * Asks whether to contact support by mail. Yes opens a mail link built from localized strings and
 * device details, and No skips that step. Both paths then go on to the result screen through
 * FlowHideResult.
 */
namespace BRINOLIO.UI.Functions.RateUs.EmailUs
{
    using UnityEngine;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using UnityEngine.UI.Windows.Plugins.Analytics;
    using BRINOLIO.Managers;

    public class EmailUsScreen : EmailUsScreenBase
    {

        private ButtonComponent buttonNo;

        private ButtonComponent buttonYes;

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.buttonNo, LayoutTag.Tag11);
            this.GetLayoutComponent(out this.buttonYes, LayoutTag.Tag12);

            this.buttonNo.SetCallback(this.OnNo);
            this.buttonYes.SetCallback(this.OnYes);
        }

        private void OnYes()
        {
            Analytics.SendEvent("RateUs", "GoTo", "Mail Client");
            // EMAIL_STRING is formatted with the localized address, then the escaped subject, then
            // the escaped body. The body key is itself filled with the server user id, the product
            // version and the device model before it is escaped.
            Application.OpenURL(string.Format(
                Config.Support.EMAIL_STRING , 
                LocalizationSystem.Get( "Mail.support.mail"), 
                System.Uri.EscapeDataString(LocalizationSystem.Get( "Mail.support.subject")), 
                System.Uri.EscapeDataString(LocalizationSystem.Get(
                    Config.Support.EMAIL_BODY,
                    SocialUtils.GetActive().GetLocalProfile().serverUserId,
                    ProductInfo.VERSION.ToString(),
                    SystemInfo.deviceModel
                    ))));

            this.FlowHideResult();
        }

        private void OnNo()
        {
            this.FlowHideResult();
        }
    }

}
