/*
 * Sets up the game's managers and runs the application-wide flows: error handling, restart,
 * logout, closing a battle, and memory cleanup. Setup registers every manager in a fixed sequence
 * and stores the error handler. The WaitForStart coroutines then drive the staged manager
 * initialization on this instance. Errors reported through RaiseError either restart to the login
 * screen or go to the stored handler. Closing a battle chains campaign deactivation, battle
 * destruction and cleanup through callbacks.
 */
#region Namespaces

using System;
using System.Collections;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.Input;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SaveLoad;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Functions.InfoFunction.Info;
using BRINOLIO.UI.Social.Login;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using Manager = BRINOLIO.Managers.SaveLoad.Manager;

#endregion

namespace BRINOLIO.Managers
{
    public class GameManager : BaseManager<GameManager>
    {
        #region Variables

        /// <summary>
        /// Handler supplied to Setup; it receives the response and whether the game should quit.
        /// </summary>
        private static Action<IResponse, bool> onError;

        public static void SetMemoryWarningCallback(Action callback)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Counts consecutive timeouts across calls. Any other error, or passing the limit, resets
        /// it to zero.
        /// </summary>
        private static int timeoutCount = 0;
        public const int TIMEOUT_COUNT_MAX = 5;
        /// <summary>
        /// Lets callers retry on timeouts up to the limit. With the maximum of 5, timeouts one
        /// through five call onTimeout, and the sixth resets the count and calls onOther.
        /// </summary>
        public static void ResolveTimeout(IResponse response, Action onTimeout, Action onOther)
        {
            if (response.error.code == ErrorCode.TIMEOUT)
            {
                timeoutCount += 1;
                if (timeoutCount > TIMEOUT_COUNT_MAX)
                {
                    timeoutCount = 0;
                    onOther();
                }
                else onTimeout();
            } else
            {
                timeoutCount = 0;
                onOther();
            }
        }

        public static void RaiseError(IResponse response)
        {
            RaiseError(response, false);
        }

        /// <summary>
        /// An unauthorized error schedules a restart with a two-second notice and bypasses the
        /// stored handler. All other responses, including ones without an error, are passed to the
        /// handler when it is set.
        /// </summary>
        public static void RaiseError(IResponse response, bool quit)
        {
            if (response.WithError())
            {
                Debug.LogError(string.Format("RaiseError: {0}", response.error.text));
                if (response.error.code == ErrorCode.NOT_AUTHORIZED)
                {
                    Restart(2f);
                    return;
                }
            }
            if (onError != null) onError(response, quit);
        }

        public static void CleanUp(Action callback)
        {
            instance.StartCoroutine(instance.CleanUp_INTERNAL(callback));
        }

        /// <summary>
        /// Waits one frame after the first collection, so the asset unload and the second
        /// collection run on the next frame. The callback runs last.
        /// </summary>
        private IEnumerator CleanUp_INTERNAL(Action callback)
        {
            // Let's collect garbage first
            GC.Collect();
            GC.WaitForPendingFinalizers();

            yield return null;

            Resources.UnloadUnusedAssets();
            GC.Collect();

            callback();
        }

        public static void Restart()
        {
            // Close all windows
            WindowSystem.HideAsyncLoader();
            // The login screen appears only after every window has been hidden and cleaned up.
            WindowSystem.HideAllAndClean(null, () => { WindowSystem.Show<LoginScreen>(); });
        }

        //let user restart game and manually relogin to game in timeout
        public static void Restart(float timeout)
        {
            instance.Restart_INTERNAL(timeout);
        }

        /// <summary>
        /// Built once and reused; it fills the info screen with the relogin message.
        /// </summary>
        private static Action<InfoScreen> onInfoPass;

        /// <summary>
        /// Shows the info screen first and hands it to HideAllAndClean. The countdown starts only
        /// in that call's completion callback.
        /// </summary>
        private void Restart_INTERNAL(float timeout)
        {
            if (onInfoPass == null)
            {
                onInfoPass = (w) => { w.OnParametersPass(MessageType.Information, new LocalizationKey("Common|ReloginMessage")); };
            }

            InfoScreen info = WindowSystem.Show<InfoScreen>(onInfoPass);
            WindowSystem.HideAllAndClean(info, () =>
            {
                StartCoroutine(Restart_INTERNAL_YIELD(info, timeout));
            });

        }

        /// <summary>
        /// Uses unscaled time, so the delay holds even when the time scale is zero. For example, a
        /// two-second timeout at 60 frames per second waits about 120 frames before the info screen
        /// is hidden and login is shown.
        /// </summary>
        System.Collections.Generic.IEnumerator<byte> Restart_INTERNAL_YIELD(WindowBase infoWindow, float timeout)
        {
            float timer = 0;
            while (timer < timeout)
            {
                timer += Time.unscaledDeltaTime;
                yield return 0;
            }
            infoWindow.Hide();
            WindowSystem.Show<LoginScreen>();
        }

        public static void Logout(Action callback)
        {
            // Removes the stored access id, so the login screen does not find the previous session
            // key.
            PlayerPrefs.DeleteKey(LoginScreen.LocalKey("BRINOLIO.Auth.AccessId"));

            // Close all windows
            WindowSystem.HideAllAndClean(null, () =>
            {
                WindowSystem.Show<LoginScreen>();
                if (callback != null) callback();
            });
        }

        /// <summary>
        /// Unloads assets both before and after collecting and finalizing, so assets released only
        /// by finalizers are unloaded as well.
        /// </summary>
        private static void Cleanup()
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Resources.UnloadUnusedAssets();
        }

        private static void OnReceiveMemoryWarning()
        {
            Debug.Log("[ GameManager ] Memory warning received");
            Cleanup();
        }

        /// <summary>
        /// Cached delegate, so the same instance is passed every time Setup runs.
        /// </summary>
        private static Action memoryWarningDel;

        /// <summary>
        /// Must run before the WaitForStart coroutines. It keeps the screen awake, loads local user
        /// properties and registers GameManager before any other manager. The error handler is
        /// stored right after that registration.
        /// </summary>
        public static void Setup(Battle.Mode mode, Action<IResponse, bool> onError = null)
        {
            if (memoryWarningDel == null) memoryWarningDel = OnReceiveMemoryWarning;

            SetMemoryWarningCallback(memoryWarningDel);

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            UsersManager.LoadLocalProperties();

            BaseManager<GameManager>.Register();
            GameManager.onError = onError;
            BaseManager<DatabaseManager>.Register();
            BaseManager<LocalizationManager>.Register();
            BaseManager<TimeManager>.Register();
            BaseManager<BugReportManager>.Register();
            BaseManager<GameDataManager>.Register();
            BaseManager<AnalyticsManager>.Register();
            BaseManager<ABTestingManager>.Register();
            BaseManager<FirstStartManager>.Register();
            BaseManager<NetworkManager>.Register();
            BaseManager<OfflineManager>.Register();
            BaseManager<ConsoleManager>.Register();
            BaseManager<NotificationsManager>.Register();
            BaseManager<NewsManager>.Register();
            BaseManager<RateUsManager>.Register();
            BaseManager<AudioManager>.Register();
            BaseManager<CraftManager>.Register();
            BaseManager<ChestsManager>.Register();
            BaseManager<HeroesManager>.Register();
            BaseManager<UsersManager>.Register();
            BaseManager<RacesManager>.Register();
            BaseManager<MapsManager>.Register();
            BaseManager<Manager>.Register();
            BaseManager<MultiplayerManager>.Register();
            BaseManager<ChatManager>.Register();
            BaseManager<TournamentsManager>.Register();
            BaseManager<AIManager>.Register();
            BaseManager<CampaignManager>.Register();
            BaseManager<CustomGameManager>.Register();
            BaseManager<LeaguesManager>.Register();
            BaseManager<AwardsManager>.Register();
            BaseManager<TasksManager>.Register();
            BaseManager<BRINOLIO.Managers.Input.Manager>.Register();
            BaseManager<CursorsManager>.Register();
            BaseManager<TelegramManager>.Register();
            BaseManager<ReplaysManager>.Register();
            BaseManager<ArenaManager>.Register();
            BaseManager<SkinsManager>.Register();
            BaseManager<ThingsManager>.Register();
            BaseManager<AdsManager>.Register();
            BaseManager<AvatarsManager>.Register();
            BaseManager<SocialsManager>.Register();
            BaseManager<LocalSocialManager>.Register();
            
            // Editor mode skips the Android manager and turns off the offline mode check.
            // Purchases register last in either case.
            if (mode != Battle.Mode.Editor)
            {
                BaseManager<AndroidManager>.Register();
            } else
            {
                OfflineManager.TurnOffOfflineModeCheck();
            }

            BaseManager<PurchasesManager>.Register();
        }

        /// <summary>
        /// Unload and Stop failures are logged and swallowed, so the teardown chain still runs.
        /// That chain deactivates the campaign, destroys the battle, clears Battle.current, runs
        /// cleanup and then calls back.
        /// </summary>
        public static void CloseBattle(Action callback = null)
        {
            Action OnBattleReady = () =>
            {
                CampaignManager.SetInactive(() =>
                {
                    Battle.Destroy(() =>
                    {
                        Debug.LogWarning("Battle nulled");
                        Battle.current = null;
                        Cleanup();
                        if (callback != null) callback();
                    });
                });
            };

            try
            {
                if (Battle.current != null)
                {
                    Battle.current.GetRoot().OnUnload();
                    Battle.current.Stop();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            OnBattleReady();
        }

        /// <summary>
        /// Closes the battle first, then hides all windows. The callback runs before the final
        /// cleanup.
        /// </summary>
        public static void CloseAll(Action callback = null, bool immediately = false)
        {
            GameManager.CloseBattle(() =>
            {
                WindowSystem.HideAllAndClean(() =>
                {
                    Battle.current = null;
                    if (callback != null) callback();
                    Cleanup();
                }, immediately);
            });
        }

        /// <summary>
        /// Static wrappers start nested coroutines on the instance, so callers can yield on them.
        /// This one runs the first init stage and reports each manager with a float through
        /// onManager.
        /// </summary>
        public static IEnumerator WaitForStart(Action<IManager, float> onManager)
        {
            yield return instance.StartCoroutine(instance.WaitForStart_INTERNAL(onManager));
        }

        private IEnumerator WaitForStart_INTERNAL(Action<IManager, float> onManager)
        {
            yield return StartCoroutine(Managers.Init(onManager, null));
        }

        /// <summary>
        /// Runs the late init stage, which includes overrides such as HeroesManager.InitializeLate.
        /// </summary>
        public static IEnumerator WaitForStartLate(Action<IManager, float> onManager)
        {
            yield return instance.StartCoroutine(instance.WaitForStartLate_INTERNAL(onManager));
        }

        private IEnumerator WaitForStartLate_INTERNAL(Action<IManager, float> onManager)
        {
            yield return StartCoroutine(Managers.InitLate(onManager, null));
        }

        /// <summary>
        /// Runs the stage meant for after authentication, without a per-manager callback.
        /// </summary>
        public static IEnumerator WaitForStartAfterAuth()
        {
            yield return instance.StartCoroutine(instance.WaitForStartAfterAuth_INTERNAL());
        }

        private IEnumerator WaitForStartAfterAuth_INTERNAL()
        {
            yield return StartCoroutine(Managers.InitAfterAuth(null));
        }

        #endregion
    }
}
