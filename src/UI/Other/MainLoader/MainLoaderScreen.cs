/*
 * Runs the game's startup sequence behind a progress bar once the loader screen has finished
 * showing. GameManager setup and its start wait feed progress to the bar. A server check then
 * picks the path. Success, or any error other than the two handled codes, leads to the late start
 * wait, which fills the bar and hides the login flow. A required upgrade opens a URL and quits.
 * Unavailability shows a warning, then continues offline. Setup errors are shown in a popup
 * through OnError.
 */
using System.Collections;
using UnityEngine.UI.Windows;
using System;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.UI.Other.MainLoader.Components;
using BRINOLIO.Managers;
using BRINOLIO.ServerApi;

namespace BRINOLIO.UI.Other.MainLoader
{
    public class MainLoaderScreen : MainLoaderScreenBase
    {
        public LocalizationKey keyError;
        
        private LocalizationKey previousKey;
        private TextComponent caption;
        private LoaderComponent progress;
        
        public override void OnInit()
        {
            base.OnInit();

            // The components must be found here, before OnShowBegin uses the progress bar.
            this.GetLayoutComponent(out this.caption);
            this.GetLayoutComponent(out this.progress);
        }

        public override void OnDeinit(System.Action callback)
        {
            base.OnDeinit(callback);

            this.caption = null;
            this.progress = null;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            // Resets the bar each time the screen opens.
            this.progress.SetValue(0f);
            
            this.FlowEmptyScreenSecondDisplay();
        }

        /// <summary>
        /// Loading starts only once the show has ended, so it begins after the screen is fully
        /// shown.
        /// </summary>
        public override void OnShowEnd()
        {
            base.OnShowEnd();

            System.Action startFunc = () => {
                // Shared continuation for the online and offline paths. It runs the late start
                // wait, then hides the login flow.
                Action innerCallback = () => {
                    this.StartCoroutine(this.LoadingLateInit(() => {
                        BugReportManager.SendProgress("MainLoader: LoadingLateInit");
                        this.FlowHideLogin();
                    }));
                };

                this.StartCoroutine(this.LoadingInit(
                    () =>
                    {
                        BugReportManager.SendProgress("MainLoader: LoadingInit");
                        NetworkManager.CheckServer(
                            callback: (response) =>
                            {
                                BugReportManager.SendProgress($"MainLoader: CheckServer. Error: {response.WithError()}");

                                // Handle errors by code
                                if (response.WithError() == true)
                                {
                                    // Switches the active social layer to offline mode before the
                                    // late start wait runs.
                                    Action goToOfflineMode = () => {
                                        SocialUtils.GetActive().SetOfflineMode(true);
                                        innerCallback.Invoke();
                                    };


                                    BugReportManager.SendProgress($"MainLoader: Err. {response.error.code}");

                                    // When the popup's callback runs, the error's attached object
                                    // is opened as a URL and the app quits. The startup sequence
                                    // does not continue.
                                    if (response.error.code == ErrorCode.NEED_CLIENT_UPGRADE)
                                    {
                                        this.FlowFunctionInfoFunction((routes) => {
                                            Application.OpenURL(response.error.obj.ToString());
                                            Application.Quit();
                                        }, MessageType.Warning, response.error.GetLocalizationKey());
                                    }

                                    else if (response.error.code == ErrorCode.NOT_AVAILABLE)
                                    {
                                        this.FlowFunctionInfoFunction((routes) => {
                                            goToOfflineMode.Invoke();
                                        }, MessageType.Warning, response.error.GetLocalizationKey());
                                    }

                                    else
                                    {
                                        // Any other error code goes offline without showing a
                                        // message.
                                        goToOfflineMode.Invoke();
                                    }
                                }
                                else
                                {
                                    innerCallback.Invoke();
                                }
                            }
                        );
                    }
                ));
            };
            
            startFunc();
        }

        /// <summary>
        /// Matches the progress callback of both GameManager waits. The manager argument is
        /// ignored, and the caption is cleared on every update.
        /// </summary>
        private void OnProgressCaption(IManager manager, float progress)
        {
            this.progress.SetValue(progress);
            this.caption.SetText(string.Empty);
        }

        IEnumerator LoadingInit(Action action)
        {
            this.progress.Show();
            
            GameManager.Setup(BRINOLIO.Gameplay.Battle.Mode.Default, onError: OnError);

            // Waiting on the nested coroutine holds back action until the WaitForStart coroutine
            // has finished.
            yield return StartCoroutine(
                GameManager.WaitForStart(
                    OnProgressCaption        
                )
            );
            action();
        }

        IEnumerator LoadingLateInit(Action action)
        {
            BugReportManager.SendProgress("MainLoader: LoadingLateInit");

            yield return StartCoroutine(
                GameManager.WaitForStartLate(
                    OnProgressCaption
                )
            );

            // Force progress when done
            this.progress.SetValue(1f);

            action();
        }

        /// <summary>
        /// Shows the error's localized message. The quit flag decides whether the popup's callback
        /// closes the app. Otherwise the callback does nothing, and this method does not resume the
        /// startup sequence.
        /// </summary>
        private void OnError(IResponse response, bool quit)
        {
            this.FlowFunctionInfoFunction((routes) => {
                if (quit == true) Application.Quit();
            }, MessageType.Err, response.error.GetLocalizationKey());
        }
    }
}
