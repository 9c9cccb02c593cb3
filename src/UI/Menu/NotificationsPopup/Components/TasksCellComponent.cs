using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using BRINOLIO.Managers.Notifications;

namespace BRINOLIO.UI.Menu.NotificationsPopup.Components {
    /// <summary>
    /// A task row with title, body, progress, gold reward and, for daily tasks, a live countdown.
    /// </summary>
    public class TasksCellComponent : WindowComponentNavigation {

        [Header("Tasks Cell Component")]
        public TextComponent subject;
        public TextComponent body;
        public ImageComponent background;
        public GameObject acceptableContainer;
        public LinkerComponent yesButtonLinker;
        public LinkerComponent noButtonLinker;
        ButtonComponent yesButton;
        ButtonComponent noButton;
        public ButtonComponent closeButton;

        public LinkerComponent progressLinker;
        ProgressComponent progress;
        public TextComponent progressValue;
        public TextComponent awardValue;
        public TextComponent timeToEnd;

        TaskInfo info;

        System.Action onYes;
        System.Action onNo;
        System.Action onClose;

        public override void OnInit() {
            base.OnInit();

            // Child components are resolved once here; SetInfo and UpdateInfo depend on them.
            this.progressLinker.Get(out this.progress);

            this.yesButtonLinker.Get(out this.yesButton);
            this.noButtonLinker.Get(out this.noButton);
            this.yesButton.SetCallback(this.OnYes);
            this.noButton.SetCallback(this.OnNo);
        }

        /// <summary>
        /// Listeners added in SetInfo are removed here, so reused cells do not keep receiving
        /// events from older tasks.
        /// </summary>
        public override void OnHideEnd() {

            base.OnHideEnd();

            // Assumes SetInfo ran before the cell was hidden; otherwise info is null here.
            this.info.onIterationComplete.RemoveListener(this.OnIterationComplete);
            this.info.onComplete.RemoveListener(this.OnComplete);
        }

        public void SetInfo(TaskInfo info, System.Action onYes, System.Action onNo, System.Action onClose) {

            this.info = info;
            this.onYes = onYes;
            this.onNo = onNo;
            this.onClose = onClose;

            this.progress.ShowHide(true);

            this.awardValue.SetValue(info.awardGold);
            // A zero reward hides the gold label without animation.
            this.awardValue.ShowHide(info.awardGold > 0, AppearanceParameters.Default().ReplaceImmediately(true));

            this.timeToEnd.SetValue(this.info.GetTime());
            this.timeToEnd.ShowHide(isEnabled: this.info.isDaily);

            this.subject.SetText(info.GetTitle());
            this.body.SetText(info.GetBody());

            this.info.onIterationComplete.AddListener(this.OnIterationComplete);
            this.info.onComplete.AddListener(this.OnComplete);

            if (info is Managers.Notifications.INotificationAcceptable) {
                acceptableContainer.SetActive(true);
            } else {
                acceptableContainer.SetActive(false);
            }
            background.Hide(true);
            this.UpdateInfo();
        }

        /// <summary>
        /// Daily tasks refresh their remaining time every frame.
        /// </summary>
        public void LateUpdate() {
            if (this.info != null && this.info.isDaily == true) {
                this.timeToEnd.SetValue(this.info.GetTime());
            }
        }

        void OnComplete() {
            // onComplete can fire without the task being finished, so it is checked again here.
            if (this.info.IsCompleted() == true) {
                if (this.onClose != null) this.onClose();
            }
        }

        void OnIterationComplete() {
            this.UpdateInfo();
        }

        public void UpdateInfo() {
            this.progress.SetValue(this.info.GetProgress());
            this.progressValue.SetText(string.Format("{0}/{1}", this.info.currentCount, this.info.needCount));
            // Single-step tasks, where needCount is at most 1, hide the bar and the "3/5" style
            // counter.
            this.progress.ShowHide(this.info.needCount > 1, AppearanceParameters.Default().ReplaceImmediately(true));
            this.progressValue.ShowHide(this.info.needCount > 1, AppearanceParameters.Default().ReplaceImmediately(true));
        }

        /// <summary>
        /// Acceptable tasks treat close as a decline, and others just close.
        /// </summary>
        public void OnClose() {
            if (this.info is Managers.Notifications.INotificationAcceptable) {
                this.OnNo();
            } else {
                if (this.onClose != null) this.onClose();
            }
        }

        public void OnYes() {
            if (this.onYes != null) this.onYes();
        }

        public void OnNo() {
            if (this.onNo != null) this.onNo();
        }
    }
}
