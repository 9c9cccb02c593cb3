/*
 * Base for profile blocks that have an optional show-more button and a loader. OnInit resolves the
 * button through its linker and, unless a subclass returns false from IsShowMoreDefault, makes it
 * switch the profile popup to tabIndex. SetInfo then shows or hides the button for each profile.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class BlockComponentBase : WindowComponent {

        public bool showMoreMeOnly;
        public LinkerComponent showMoreLinker;
        private ButtonComponent showMore;
        
        public int tabIndex;
        public WindowComponent loader;
        
        public override void OnInit() {

            base.OnInit();

            // Without a linker, showMore stays null and SetShowMoreCallback does nothing.
            if (this.showMoreLinker != null) this.showMoreLinker.Get(out this.showMore);
            
            if (this.IsShowMoreDefault() == true) {

                this.SetShowMoreCallback(() => {

                    this.GetWindow<UI.Menu.ProfilePopup.ProfilePopupScreen>().SelectTab(this.tabIndex);

                });

            }
            
        }

        public void BeginLoad() {

            this.loader.Show(AppearanceParameters.Default().ReplaceForced(true));

        }

        public void EndLoad() {

            this.loader.Hide(appearance: AppearanceParameters.Default().ReplaceForced(true));

        }

        public virtual void SetInfo(Managers.SocialPlatforms.IProfile profile) {

            if (this.showMoreLinker != null) {
            
                // With showMoreMeOnly set, the button is shown only when the profile's server id
                // equals the local player's.
                if (this.showMoreMeOnly == false || SocialUtils.GetActive().GetLocalProfile().serverUserId == profile.serverUserId) {

                    this.showMoreLinker.Show();

                } else {

                    this.showMoreLinker.Hide();

                }

            }

        }

        /// <summary>
        /// Subclasses return false to install their own show-more action instead of the tab switch.
        /// </summary>
        public virtual bool IsShowMoreDefault() {

            return true;

        }

        public void SetShowMoreCallback(System.Action callback) {
            
            if (this.showMore != null) this.showMore.SetCallback(callback);

        }

    }

}
