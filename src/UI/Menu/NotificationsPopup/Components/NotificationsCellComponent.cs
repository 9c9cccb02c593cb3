/*
 * Displays a single notification with subject, body, a lifetime progress bar and yes/no buttons.
 * OnInit resolves both buttons through their linkers and binds them, so it must run before
 * SetInfo. SetInfo then stores the notification and callbacks, chooses the button layout by
 * notification type and marks the notification read. Yes runs onYes, and No or OK runs onClose.
 */
using System;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.Managers;
using BRINOLIO.UI.Menu.Components;

namespace BRINOLIO.UI.Menu.NotificationsPopup.Components {
    
    public class NotificationsCellComponent : WindowComponentNavigation {
        
        [UnityEngine.HeaderAttribute("Notifications Cell Component")]
        public TextComponent subject;
        
        public TextComponent body;
        
        public LinkerComponent yesButtonLinker;
        
        public LinkerComponent noButtonLinker;
        
        private ButtonComponent yesButton;
        
        private ButtonComponent noButton;

        public LocalizationKey keyNoButton;

        public LocalizationKey keyYesButton;
        
        public LocalizationKey keyOkButton;
        
        public ProgressComponent progress;

        private INotification info;

        private System.Action onYes;
        private System.Action onClose;
        
        public override void OnInit() {
            base.OnInit();
            this.yesButtonLinker.Get<ButtonComponent>(out this.yesButton);
            this.noButtonLinker.Get<ButtonComponent>(out this.noButton);
            this.yesButton.SetCallback(this.OnYes);
            this.noButton.SetCallback(this.OnNo);
        }
        
        public override void OnShowBegin() {
            base.OnShowBegin();
            this.UpdateProgress();
        }
        
        /// <summary>
        /// The bar gets a function rather than a fixed value and computes remaining over maximum
        /// lifetime when it evaluates it, so 15 of 60 gives 0.25. Nothing happens before a
        /// notification is bound.
        /// </summary>
        public void UpdateProgress() {
            if (this.info != null) {
                this.progress.SetValue(() => {
                    return (this.info.GetLifetime() / this.info.GetLifetimeMax());
                });
            }
        }
        
        public void SetInfo(INotification info, bool autoRead, System.Action onYes, System.Action onClose) {
            this.info = info;
            this.onYes = onYes;
            this.onClose = onClose;
            // A notification with no positive lifetime hides the bar.
            var lifetime = info.GetLifetime();
            this.progress.ShowHide(lifetime > 0f);
            this.UpdateProgress();
            this.UpdateText();
            // Acceptable notifications show Yes and No; all others show a single button labelled
            // OK that calls onClose.
            if (info is INotificationAcceptable) {
                this.noButton.SetText(this.keyNoButton);
                this.yesButton.SetText(this.keyYesButton);
                this.yesButtonLinker.Show(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
                this.noButtonLinker.Show(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
            } else {
                this.noButton.SetText(this.keyOkButton);
                this.yesButtonLinker.Hide(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
                this.noButtonLinker.Show(AppearanceParameters.Default().ReplaceImmediately(true).ReplaceForced(true));
            }
            // The notification is marked read on every binding.
            BRINOLIO.Managers.NotificationsManager.SetRead(this.info, () => {}, null);
        }
        
        public void UpdateText() {
            // Only text notifications update subject and body; others keep the labels' previous
            // text.
            if (this.info is INotificationText) {
                var info = (this.info as INotificationText);
                this.subject.SetText(info.GetSubject());
                this.body.SetText(info.GetBody());
            }
        }
        
        /// <summary>
        /// Re-reads the text so subject and body follow a language change.
        /// </summary>
        public override void OnLocalizationChanged() {
            base.OnLocalizationChanged();
            this.UpdateText();
        }
        
        public void OnYes() {
            if (this.onYes != null) this.onYes();
        }
        
        public void OnNo() {
            if (this.onClose != null) this.onClose();
        }
    }
}
