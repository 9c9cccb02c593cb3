/*
 * Welcome screen shown with a list of chest drops. Once it finishes showing, it picks an image and
 * text by the local profile's pack flags and keeps its button disabled for three seconds. Clicking
 * hides the screen and opens each passed drop through ChestsManager. OnParametersPass must run
 * before the click, since the drops are read there.
 */
namespace BRINOLIO.UI.Mobile.FirstScreen {
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Analytics;
    using UnityEngine.UI.Windows.Components;
    using UnityEngine.UI.Windows.Extensions;
    using UnityEngine.UI.Windows.Plugins.Localization;
    using System.Collections;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.User;
    using System.Collections.Generic;
    using BRINOLIO.UI.Mobile.FirstScreen.Components;
    using BRINOLIO.ServerApi;

    public class FirstScreenScreen : FirstScreenScreenBase {

        public LocalizationKey keyImageGoldPack;
        public LocalizationKey keyImageRoyalPack;
        public LocalizationKey keyImageOther;

        public LocalizationKey keyTextGoldPack;
        public LocalizationKey keyTextRoyalPack;
        public LocalizationKey keyTextOther;

        ContentComponent content;
        ButtonComponent button;

        ChestDropResponseTO[] drops;

        public FirstScreenScreen() : base() { }

        /// <summary>
        /// Stores the drops array as given; it is iterated on click.
        /// </summary>
        public void OnParametersPass(ChestDropResponseTO[] drops) {

            this.drops = drops;

        }

        public override void OnInit() {
            
            base.OnInit();

            this.GetLayoutComponent<ContentComponent>(out this.content);
            this.GetLayoutComponent<ButtonComponent>(out this.button);

            this.button.SetCallback(this.DoClick);

        }

        public override void OnShowEnd() {
            
            base.OnShowEnd();

            this.button.SetDisabled();
            
            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            var isGoldPack = localProfile.HasFlag(UserFlags.Gold);
            var isRoyalPack = localProfile.HasFlag(UserFlags.Royal);
            var keyImage = default(LocalizationKey);
            var keyText = default(LocalizationKey);
            // Royal is checked first, so a profile with both Royal and Gold flags gets the royal
            // content, and one with neither gets the other content.
            if (isRoyalPack == true) {

                keyImage = this.keyImageRoyalPack;
                keyText = this.keyTextRoyalPack;

            } else if (isGoldPack == true) {

                keyImage = this.keyImageGoldPack;
                keyText = this.keyTextGoldPack;

            } else {

                keyImage = this.keyImageOther;
                keyText = this.keyTextOther;

            }

            this.content.SetInfo(keyImage, keyText);

            // Stopping earlier coroutines keeps a repeated show from running two enable timers at
            // once.
            this.StopAllCoroutines();
            this.StartCoroutine(this.EnableButton());

        }

        IEnumerator EnableButton() {
            
            // The delay is measured in scaled game time, as WaitForSeconds uses.
            yield return new UnityEngine.WaitForSeconds(3f);
            
            this.button.SetEnabled();
            
        }

        public void DoClick() {

            this.Hide();
            var slotIndex = 0;
            foreach (var drop in this.drops) {
                ChestsManager.OpenChestCustom(slotIndex, drop);
            }

        }

    }
}
