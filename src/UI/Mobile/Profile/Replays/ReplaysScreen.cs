/*
 * Window listing a profile's replays. The profile must be passed through OnParametersPass before
 * the window shows. OnShowBegin then loads the history into the replays component, passing
 * DoShowReplay as the row callback. Choosing a replay opens the waiting screen with that history
 * item.
 */
using BRINOLIO.Managers;
using BRINOLIO.Managers.Replays;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.Mobile.Profile.Replays.Components;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.UI.Mobile.Profile.Replays
{
    public class ReplaysScreen : ReplaysScreenBase
    {
        private IProfile profile;

        private ReplaysComponent replays;

        private ButtonComponent backButton;

        public void OnParametersPass(IProfile profile)
        {
            this.profile = profile;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out backButton);
            this.backButton.SetCallback(this.events.backButtonBehaviour.Call);
            this.GetLayoutComponent(out replays);
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            SetInfo(profile);
        }

        public void SetInfo(IProfile profile)
        {
            // DoShowReplay becomes the callback each replay row invokes when its play button is
            // pressed.
            replays.SetInfo(profile, DoShowReplay);
        }

        private void DoShowReplay(ServerApi.HistoryListTO.HistoryItem historyItem)
        {
            Debug.Log("DoShowReplay");
            // The item is marked as server-stored before it is handed on, so the waiting screen
            // knows where to fetch the replay from.
            historyItem.storageType = ReplayStorageBase.StorageType.Server;
            WindowSystem.Show<WaitingScreen>((x) => { x.OnParametersPass(historyItem); });
        }

    }
}
