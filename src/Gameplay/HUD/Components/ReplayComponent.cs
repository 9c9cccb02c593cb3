/*
 * Drives replay controls for a battle: play/pause, a seek slider, time labels and screen recording
 * through the active social platform. LateUpdate pushes the current tick into the labels and
 * slider each frame. Moving the slider rewinds the network replay. ApplyStatus keeps the button
 * visibility in step with the battle status and the recording state. The noChanges flag separates
 * slider updates made from code from updates made by the user.
 */
using BRINOLIO.Managers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Gameplay.HUD.Components
{
    public class ReplayComponent : WindowComponent
    {
        public TextComponent maxTime;
        public TextComponent currentTime;
        public ProgressComponent slider;
        public ButtonComponent playButton;
        public ButtonComponent pauseButton;
        public ButtonComponent startRecordButton;
        public ButtonComponent stopRecordButton;

        private int currentTimeValue;
        private int maxTimeValue;
        private bool noChanges;

        public override void OnInit()
        {
            base.OnInit();
            if (Application.isPlaying == false)
                return;

            // Callbacks are still wired when there is no current battle; they are skipped only
            // when a battle exists and is not a replay.
            if (Battle.current != null && Battle.current.HasNoMode(Battle.Mode.Replay))
                return;

            this.playButton.SetCallback(this.OnPlay);
            this.pauseButton.SetCallback(this.OnPause);
            this.startRecordButton.SetCallback(this.OnStartRecord);
            this.stopRecordButton.SetCallback(this.OnStopRecord);
            this.slider.SetCallback(this.OnChanged);
        }

        public override void OnShowBegin() {
            base.OnShowBegin();

            // A replay starts paused each time the panel shows, so the user must press play.
            if (Battle.current.HasMode(Battle.Mode.Replay)) {
                Battle.current.Pause(forced: false);
            }

            this.ApplyStatus(Battle.current.status);
        }
        public override void OnShowEnd() {
            base.OnShowEnd();

            if (Battle.current.HasMode(Battle.Mode.Replay)) {
                Battle.current.Pause(forced: false);
            }
            this.ApplyStatus(Battle.current.status);
        }

        public override void OnHideBegin() {
            base.OnHideBegin();

            // Hiding the panel discards the last recording.
            SocialUtils.GetActive().DiscardLastRecord();
        }
        private void OnPlay() {
            Battle.current.Play();
            this.ApplyStatus(Battle.current.status);
        }

        private void OnPause()
        {
            Battle.current.Pause(forced: false);
            this.ApplyStatus(Battle.current.status);
        }

		private void OnStartRecord() {
			// The stop button is shown at once; the ApplyStatus call below sets the final
			// visibility from the actual recording state.
			stopRecordButton.Show();
            if (!SocialUtils.GetActive().StartRecording(new Managers.SocialPlatforms.RecordingParameters())) {
                Debug.Log("OnStartRecord FAILED");
            } else {
                ME.Coroutines.Run(WaitingForRecordingStarted());
            }
            this.ApplyStatus(Battle.current.status);
        }

        /// <summary>
        /// Polls once per frame until recording has actually begun, then resumes playback so the
        /// recording captures the replay in motion.
        /// </summary>
        private IEnumerator<byte> WaitingForRecordingStarted() {
            
            while (!SocialUtils.GetActive().IsRecording()) {
                yield return 0;
            }
            
            this.OnPlay();
            this.ApplyStatus(Battle.current.status);

        }

        private void OnStopRecord() {
            OnPause();
            SocialUtils.GetActive().StopRecording();

            var loader = WindowSystem.Show<BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen>();
            
            ME.Coroutines.Run(WaitingForPreviewReady(loader));
        }

        /// <summary>
        /// Waits for the recording preview, but for at most about 5 seconds of unscaled time so
        /// that pausing or time scale can't stall it. The loader is closed and the preview
        /// requested whether or not it became available.
        /// </summary>
        private IEnumerator<byte> WaitingForPreviewReady(BRINOLIO.UI.Functions.LoaderFunction.Loader.LoaderScreen loader) {
            
            float timeout = 5f;
            float time = 0f;
            while (!SocialUtils.GetActive().IsRecordingPreviewAvailable() && time < timeout) {

                time += Time.unscaledDeltaTime;
                
                yield return 0;
            }
            
            loader.Close();

            SocialUtils.GetActive().ShowRecordingPreview();
            this.ApplyStatus(Battle.current.status);

        }

        private void OnChanged(float value)
        {
            // Ignores slider callbacks raised while ApplyTick sets the slider from code.
            if (this.noChanges == true)
                return;

            // Maps the slider fraction to a tick: 0.5 with a maximum of 1200 ticks rewinds to tick
            // 600.
            var toTick = (int)(value * Battle.current.network.GetMaxReplayTick());
            Debug.Log($"Rewind to: {toTick}");

            Battle.current.Pause(forced: false);
            Battle.current.network.RewindTo(toTick);
            Battle.current.Play();
        }

        /// <summary>
        /// Refreshes the time display only while a replay battle is running.
        /// </summary>
        public void LateUpdate()
        {
            if (Battle.current == null)
                return;

            if (Battle.current.HasNoMode(Battle.Mode.Replay))
                return;

            if (Battle.current.status != Battle.Status.Started)
                return;

            this.ApplyTick(Battle.current.GetTick());
        }

        /// <summary>
        /// Shows start or stop record according to whether recording is running, hides both when
        /// the platform isn't ready for recording, and shows pause while the battle is started and
        /// play otherwise.
        /// </summary>
        private void ApplyStatus(Battle.Status status)
        {
        	
            if (Battle.current.HasNoMode(Battle.Mode.Replay))
                return;

            if (SocialUtils.GetActive().IsReadyForRecording() == true) {

                if (SocialUtils.GetActive().IsRecording() == true) {
                    this.startRecordButton.Hide();
                    this.stopRecordButton.Show();
                } else {
                    this.startRecordButton.Show();
                    this.stopRecordButton.Hide();
                }

            } else {

                this.startRecordButton.Hide();
                this.stopRecordButton.Hide();

            }
            
            if (status == Battle.Status.Started)
            {
                this.pauseButton.Show();
                this.playButton.Hide();
            } else
            {
                this.pauseButton.Hide();
                this.playButton.Show();
            }
        }

        private void ApplyTick(long tick)
        {
            if (Battle.current.HasNoMode(Battle.Mode.Replay))
                return;
                
            var maxTick = Battle.current.network.GetMaxReplayTick();
            // When the replay length is reported as 0, the current tick is used as the length, so
            // total time equals elapsed time.
            if (maxTick == 0L) maxTick = tick;
            // Converts ticks to whole seconds, rounding up: 1200 ticks at 0.05 s per tick give 60.
            this.maxTimeValue = Mathf.CeilToInt(maxTick * Battle.current.network.GetTickTime());
            // Stops before the slider division below, which would divide by zero.
            if (this.maxTimeValue == 0) return;
            // The total is scaled by 1000 before it is formatted with MMSSTT.
            this.maxTime.SetValue(this.maxTimeValue * 1000, UnityEngine.UI.Windows.Components.TextValueFormat.MMSSTT);

            this.currentTimeValue = Mathf.CeilToInt(tick * Battle.current.network.GetTickTime());
            this.currentTime.SetValue(this.currentTimeValue, UnityEngine.UI.Windows.Components.TextValueFormat.MMSS);
            
            this.noChanges = true;
            // The fraction uses the rounded seconds, not ticks: 30 s of 60 s sets the slider to
            // 0.5.
            this.slider.SetValue((float)this.currentTimeValue / (float)this.maxTimeValue, true, null);
            this.noChanges = false;
        }
    }
}
