/*
 * Screen for one chest slot that shows the chest contents and title and offers three buttons:
 * open, open for gems and watch a video. Each button forwards to a callback the caller passed in.
 * OnParametersPass must run before showing, since SetInfo reads the slot chest. While shown, the
 * screen listens for chest time changes on the local profile and recomputes the buttons and gem
 * price on each one. Once the chest reports ready, the screen hides itself.
 */
namespace BRINOLIO.UI.Mobile.Craft.StartChest {
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;
    using BRINOLIO.Managers.SocialPlatforms;
    using static BRINOLIO.Managers.SocialPlatforms.ProfileChests;
    using BRINOLIO.Managers;
    using BRINOLIO.UI.Mobile.Components;
    using BRINOLIO.UI.Mobile.Craft.StartChest.Components;

    public class StartChestScreen : StartChestScreenBase {

        WindowLayoutElement openButtonContainer;
        WindowLayoutElement openButtonByGemsContainer;
        WindowLayoutElement videoButtonContainer;

        public ButtonComponent openButton;
        public CostButtonComponent openButtonByGems;
        ButtonComponent videoButton;
        ButtonComponent header;

        ChestComponent chestContent;

        /// <summary>
        /// Slot being displayed; set by OnParametersPass and read on every refresh.
        /// </summary>
        SlotChest profileChest;
        System.Action onOpen;
        System.Action onOpenByGems;
        System.Action onVideoPlay;

        public StartChestScreen() : base() { }

        /// <summary>
        /// Stores the chest and the three actions; any action may be null, and then the matching
        /// button does nothing.
        /// </summary>
        public void OnParametersPass(SlotChest profileChest, System.Action onOpen, System.Action onOpenByGems, System.Action onVideoPlay) {

            this.profileChest = profileChest;
            this.onOpen = onOpen;
            this.onOpenByGems = onOpenByGems;
            this.onVideoPlay = onVideoPlay;

        }

        public override void OnInit() {
            
            base.OnInit();

            // Layout tags bind components by slot: Tag0 content, Tag5 open, Tag6 gems, Tag8 video,
            // Tag7 header; the containers below use the same tags.
            this.GetLayoutComponent(out this.chestContent, LayoutTag.Tag0);

            this.GetLayoutComponent(out this.openButton, LayoutTag.Tag5);
            this.GetLayoutComponent(out this.openButtonByGems, LayoutTag.Tag6);
            this.GetLayoutComponent(out this.videoButton, LayoutTag.Tag8);

            this.GetLayoutComponent(out this.header, LayoutTag.Tag7);
            // The header doubles as the back button.
            this.header.SetCallback(this.events.backButtonBehaviour.Call);

            this.videoButtonContainer = this.GetLayoutContainer(LayoutTag.Tag8);
            this.openButtonContainer = this.GetLayoutContainer(LayoutTag.Tag5);
            this.openButtonByGemsContainer = this.GetLayoutContainer(LayoutTag.Tag6);
            // Containers start hidden; UpdateButtons decides which to show after the first
            // SetInfo.
            this.openButtonContainer.showOnStart = false;
            this.openButtonByGemsContainer.showOnStart = false;
            this.videoButtonContainer.showOnStart = false;

            this.videoButton.SetCallback(this.DoVideoPlay);
            this.openButton.SetCallback(this.DoOpen);
            this.openButtonByGems.SetCallback(this.DoOpenByGems);

        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();

            this.SetEnabled();

            this.UpdateAll();
            this.RegisterEvents();

        }

        public override void OnHideBegin() {
            
            base.OnHideBegin();

            this.UnregisterEvents();
        
        }

        public void RegisterEvents() {

            var profile = SocialUtils.GetActive().GetLocalProfile();
            
            profile.AddCallback(CallbackEventType.ChestsTimeChanged, this.SetInfo);

        }

        public void UnregisterEvents() {

            var profile = SocialUtils.GetActive().GetLocalProfile();
            
            profile.RemoveCallback(CallbackEventType.ChestsTimeChanged, this.SetInfo);
            
        }

        public void UpdateAll() {

            this.SetInfo(SocialUtils.GetActive().GetLocalProfile());
            
        }

        public void SetInfo(IProfile profile) {

            var info = ChestsManager.GetItem(this.profileChest.clientId);
            this.header.SetText(info.title);

            this.UpdateTime(profile);
            this.UpdateButtons(profile);
            
            // Checked after the refresh, so a chest that becomes ready while the screen is open
            // closes it on the next time change.
            if (this.profileChest.ready == true) {

                this.Hide();
                
            }

        }

        public void UpdateButtons(IProfile profile) {

            const bool enabled = true;

            var localUser = profile as ILocalProfile;
            // Opening by timer is offered only when this chest has not started and no other slot
            // is already opening.
            if (this.profileChest.started == true || localUser.chests.IsOtherSlotOpening(this.profileChest) == true) {

                this.openButtonContainer.Hide();

            } else {

                this.openButtonContainer.Show();

            }

            // Paying gems is always offered.
            this.openButtonByGemsContainer.Show();

            // Video is offered only for a started chest and only when an ad can be shown.
            this.videoButtonContainer.ShowHide(this.profileChest.started == true && UnityEngine.UI.Windows.Plugins.Ads.Ads.CanShow() == enabled);

            var chestTimeSeconds = this.profileChest.GetSeconds();
            // The gem price is derived from the chest's seconds through Math.SecondsToGems, so it
            // is recomputed on every time change.
            var gems = Math.SecondsToGems(chestTimeSeconds);
            this.openButtonByGems.SetInfo(gems);

        }

        public void UpdateTime(IProfile profile) {
            
            this.chestContent.SetInfo(profile as ILocalProfile, this.profileChest);
            
        }

        /// <summary>
        /// Re-enables all three buttons on each show; SetDisabled is the public counterpart.
        /// </summary>
        public void SetEnabled() {
            
            this.openButton.SetEnabled();
            this.openButtonByGems.SetEnabled();
            this.videoButton.SetEnabled();
            
        }

        public void SetDisabled() {
            
            this.openButton.SetDisabled();
            this.openButtonByGems.SetDisabled();
            this.videoButton.SetDisabled();
            
        }

        public void DoOpen() {
            
            if (this.onOpen != null) this.onOpen();

        }

        public void DoOpenByGems() {
            
            if (this.onOpenByGems != null) this.onOpenByGems();

        }

        public void DoVideoPlay() {

            if (this.onVideoPlay != null) this.onVideoPlay();

        }

    }
}
