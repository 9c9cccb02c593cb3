/*
 * Decides whether the game runs online or offline, and answers server calls locally while offline.
 * After authentication, LateUpdate watches device reachability. While the internet is up but the
 * server is not marked reachable, it pings the server every ten seconds of unscaled time. Each
 * flip of server reachability goes through OnConnectionChanged, which shows or hides the
 * no-internet screens and calls SetOfflineMode. Call is the gate for requests: in offline mode it
 * answers from the first matching Rule or from a PlayerPrefs cache, and otherwise it runs the
 * online action. OnShowValidation refuses windows that cannot open offline.
 */
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;
using BRINOLIO.UI;
using Container = BRINOLIO.UI.Container;
using BRINOLIO.Gameplay;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.UI.Mobile.NoInternet;
using BRINOLIO.UI.BattlePreparing.Waiting;
using BRINOLIO.UI.TvOS;

namespace BRINOLIO.Managers
{
    public class OfflineManager : BaseManager<OfflineManager>
    {
        /// <summary>
        /// Offline handling for one request path: ignore sends the call online, onRequest builds
        /// the offline reply, and onRequestChange rewrites the request text before the rule or the
        /// cache lookup uses it.
        /// </summary>
        public class Rule
        {
            public string path;
            public bool customRequest;
            public string request;

            public bool ignore;

            public Func<string, string> onRequestChange;
            public Func<string, string> onRequest;

            /// <summary>
            /// Matches on the exact path, and checks the request text only when customRequest is
            /// set; e.g. a rule for "v/db/heroes" without customRequest matches any request on that
            /// path.
            /// </summary>
            public bool IsValid(string path, string request)
            {
                return this.path == path && (!customRequest || this.request == request);
            }
        }

        /// <summary>
        /// Raised with the new state each time SetOfflineMode notifies listeners; true means
        /// offline.
        /// </summary>
        public static Action<bool> onModeChanged;

        private WindowBase lockWindow;
        private WindowBase noConnectionWindow;
        /// <summary>
        /// False until OnConnectionChanged has run once; while false, LateUpdate re-evaluates
        /// reachability even if it did not change, which Reset relies on.
        /// </summary>
        private bool connectionChecked;

        /// <summary>
        /// Set in InitializeAfterAuth; LateUpdate does nothing before it.
        /// </summary>
        bool afterAuth;

        private const float SERVER_CHECK_INTERVAL = 10f;

        private NetworkReachability lastNetworkReachability;
        private bool internetConnection;
        private bool serverConnection;
        /// <summary>
        /// Seconds gathered toward the next server check; LateUpdate sets it to
        /// SERVER_CHECK_INTERVAL to force a check on the same pass, and subtracts the interval
        /// after each check.
        /// </summary>
        private float lastServerCheckTime = -1;
        /// <summary>
        /// Only TurnOffOfflineModeCheck writes this field, and it only sets it to false, which
        /// stops LateUpdate from then on.
        /// </summary>
        private bool offlineModeCheckEnabled = true;

        /// <summary>
        /// Call searches these in list order, so the first rule added for a path wins.
        /// </summary>
        public List<Rule> rules = new List<Rule>();

        public override IEnumerator Initialize(Action callback)
        {
            // Starting from no internet and no server means the first reachable frame after auth
            // differs from lastNetworkReachability and triggers a server check.
            serverConnection = false;
            internetConnection = false;
            lastServerCheckTime = -1;
            lastNetworkReachability = NetworkReachability.NotReachable;

            // Ignored paths: in offline mode these skip both the rule reply and the cache, and go
            // straight to the online action without an error log.
            var rule1 = new Rule();
            rule1.path = "v/checkServer";
            rule1.ignore = true;
            rules.Add(rule1);

            var rule8 = new Rule();
            rule8.path = "v/arena/get";
            rule8.ignore = true;
            rules.Add(rule8);

            var ruleAuth = new Rule();
            ruleAuth.path = "v/profile/auth";
            ruleAuth.ignore = true;
            rules.Add(ruleAuth);

            var rule2 = new Rule();
            rule2.path = "v/profile/get";
            // Prefers the cached profile; without one, it returns a profile with no heroes and
            // nameIsDefault false.
            rule2.onRequest = (request) =>
            {
                if (OfflineManager.HasCache("v/profile/get", request))
                {
                    return OfflineManager.GetCache("v/profile/get", request);
                }

                var profile = new ProfileResponseTO();
                profile.nameIsDefault = false;
                profile.heroes = new List<ProfileResponseTO.HeroClientTO>();
                return JSON.Serialize(new RequestData<ProfileResponseTO>(profile));
            };
            rules.Add(rule2);

            var rule3 = new Rule();
            rule3.path = "v/db/seasons";
            rule3.onRequest = (request) =>
            {
                var path = "v/db/seasons";
                var res = OfflineManager.GetCache(path, request);
                // PlayerPrefs.GetString returns an empty string for a missing key, so the built-in
                // JSON below is used when nothing was cached.
                if (string.IsNullOrEmpty(res))
                {
                    res = @"{""i"":-1,""data"":{""seasons"":[{""id"":-1,""stars"":0,""chests"":[],""mapIds"":[[17001,17007]]},{""id"":1,""stars"":189,""chests"":[{""id"":11,""idx"":0,""stars"":18},{""id"":12,""idx"":0,""stars"":33},{""id"":11,""idx"":0,""stars"":65},{""id"":13,""idx"":0,""stars"":101},{""id"":12,""idx"":0,""stars"":129},{""id"":13,""idx"":0,""stars"":153},{""id"":12,""idx"":0,""stars"":177},{""id"":14,""idx"":0,""stars"":189}],""mapIds"":[[66661,66667],[10001,10050],[11001,11001],[11019,11019]]},{""id"":2,""stars"":200,""chests"":[{""id"":11,""idx"":0,""stars"":12},{""id"":12,""idx"":0,""stars"":32},{""id"":11,""idx"":0,""stars"":56},{""id"":13,""idx"":0,""stars"":88},{""id"":13,""idx"":0,""stars"":116},{""id"":12,""idx"":0,""stars"":144},{""id"":13,""idx"":0,""stars"":154},{""id"":12,""idx"":0,""stars"":184},{""id"":14,""idx"":0,""stars"":200}],""mapIds"":[[20001,20050]]}]},""error"":null}";
                }
                return res;
            };
            rules.Add(rule3);

            var rule4 = new Rule();
            rule4.path = "v/db/heroes";
            rule4.onRequest = (request) =>
            {
                var response = new HeroResponseTO();

                // Lists the HeroInfo entries that DatabaseManager returns for a null filter, each
                // marked locked.
                response.heroes = DatabaseManager.GetFiltered<HeroInfo>(null).Select(x => new HeroResponseTO.Hero { clientId = x.clientId, unlocked = false }).ToList();

                return JSON.Serialize(new RequestData<HeroResponseTO>(response));
            };
            rules.Add(rule4);

            var rule5 = new Rule();
            rule5.path = "v/db/craft";
            rule5.onRequest = (request) =>
            {
                var response = new CraftDataTO();

                // The offline craft data has an empty heroes array.
                response.heroes = new CraftDataTO.ItemTO[0];

                return JSON.Serialize(new RequestData<CraftDataTO>(response));
            };
            rules.Add(rule5);

            var rule6 = new Rule();
            rule6.path = "v/db/seasons";
            rule6.onRequest = (request) =>
            {
                var response = new CampaignSeasonDataTO();

                response.seasons = new CampaignSeasonDataTO.SeasonTO[0];

                return JSON.Serialize(new RequestData<CampaignSeasonDataTO>(response));
            };
            rules.Add(rule6);

            var rule7 = new Rule();
            rule7.path = "v/history/get";
            rule7.onRequest = (request) =>
            {
                var response = new HistoryListTO();

                // The offline history is an empty list.
                response.list = new List<HistoryListTO.HistoryItem>();

                return JSON.Serialize(new RequestData<HistoryListTO>(response));
            };
            rules.Add(rule7);

            var rule9 = new Rule();
            rule9.path = "v/tournament/get";
            rule9.onRequest = (request) =>
            {
                var response = new TournamentTO();

                // Answers with a default-constructed TournamentTO.
                return JSON.Serialize(new RequestData<TournamentTO>(response));
            };
            rules.Add(rule9);

            var rule10 = new Rule();
            rule10.path = "v/profile/binDataUpdate";
            rule10.onRequest = (request) =>
            {
                var response = new ClientDataTO();

                return JSON.Serialize(new RequestData<ClientDataTO>(response));
            };
            rules.Add(rule10);

            return base.Initialize(callback);
        }

        public override IEnumerator InitializeAfterAuth(Action callback)
        {
            // Starts LateUpdate monitoring; registering OnShowValidation here means windows are
            // only checked once auth has finished.
            afterAuth = true;

            WindowSystem.onShowValidation += OnShowValidation;

            return base.InitializeAfterAuth(callback);
        }

        public bool OnShowValidation(WindowBase windowSource)
        {
            // tvOS containers always pass, even offline.
            if (windowSource is TvOSContainer)
            {
                return true;
            }

            var container = windowSource as Container;

            // Every window passes while online; offline, only tip windows and containers with
            // supportOfflineModeToEnter may open.
            if (!SocialUtils.IsOfflineMode() || 
                windowSource is TipWindowType || 
                (container != null && container.supportOfflineModeToEnter)
            ) {
                return true;
            }
            else if (windowSource is WaitingScreen && CampaignManager.IsActive())
            {
                return true;
            }

            // Any other window is refused, with a one-second no-internet notice.
            ShowNoInternet();
            return false;
        }

        public static bool IsOfflineMode()
        {
            return SocialUtils.IsOfflineMode();
        }

        public static string GetKey(string path, string request)
        {
            // Builds the cache key; e.g. path "v/db/heroes" and request "{}" give
            // "OfflineManager.Data.v/db/heroes_{}", so reads must use the same request text that
            // UpdateCache stored.
            return string.Format("OfflineManager.Data.{0}_{1}", path, request);
        }

        public static bool HasCache(string path, string request)
        {
            return PlayerPrefs.HasKey(GetKey(path, request));
        }

        public static string GetCache(string path, string request)
        {
            return PlayerPrefs.GetString(GetKey(path, request));
        }

        public static void UpdateCache(string path, string request, string data)
        {
            // Stores a server reply under path and request so that Call and the rules can return
            // it in offline mode.
            PlayerPrefs.SetString(GetKey(path, request), data);
        }

        /// <summary>
        /// Runs online unless the active platform is in offline mode and a non-ignore rule or a
        /// cached reply answers; in that case offline receives the reply text instead.
        /// </summary>
        public static void Call(string path, string request, Action online, Action<string> offline)
        {
            var ignore = false;

            if (SocialUtils.GetActive().offlineMode)
            {
                var rule = instance.rules.FirstOrDefault(x => x.IsValid(path, request));

                if (rule != null)
                {
                    ignore = rule.ignore;

                    // The rewritten request is also the one used for the cache key below.
                    if (rule.onRequestChange != null)
                    {
                        request = rule.onRequestChange(request);
                    }
                }

                // A non-ignore rule always answers, even when a cache entry exists; rules that
                // want the cache must read it themselves, as the profile and seasons rules do.
                if (rule != null && !rule.ignore)
                {
                    var response = rule.onRequest(request);

                    offline(response);
                    return;
                }
                // Ignore rules skip both the cache and the logging, and fall through to online.
                if (!ignore && OfflineManager.HasCache(path, request))
                {
                    var response = OfflineManager.GetCache(path, request);
                    Debug.Log(string.Format("Return cache for {0}: {1}", path, response));
                    offline(response);
                    return;
                }
                // With no rule and no cache, the miss is logged and the call still goes online.
                if (!ignore)
                {
                    Debug.LogErrorFormat("[OfflineManager] No cache or rule was found with `{0}` and `{1}`", path, request);
                }
            }

            online();
        }

        public static void Reset()
        {
            // Clears all connection state and forces offline mode; clearing connectionChecked
            // makes the next LateUpdate re-evaluate reachability.
            instance.connectionChecked = false;
            instance.internetConnection = false;
            instance.serverConnection = false;

            OfflineManager.SetOfflineMode(true, null);
        }

        protected virtual void LateUpdate()
        {
            if (!offlineModeCheckEnabled)
            {
                return;
            }

            if (!afterAuth)
            {
                return;
            }

            var currentNetworkReachability = Application.internetReachability;

            if (currentNetworkReachability == NetworkReachability.NotReachable)
            {
                // Reports a loss only when reachability changes or nothing was checked yet, not on
                // every frame.
                if (currentNetworkReachability != lastNetworkReachability || !connectionChecked)
                {
                    OnConnectionChanged(false, false);
                }
            }
            else
            {
                if (currentNetworkReachability != lastNetworkReachability || !connectionChecked)
                {
                    // Keeps the current server flag, since reachability alone does not prove the
                    // server answers, and primes the timer so a server check runs on this same
                    // pass.
                    OnConnectionChanged(true, serverConnection);

                    lastServerCheckTime = SERVER_CHECK_INTERVAL;
                }
            }

            lastNetworkReachability = currentNetworkReachability;

            // Polls only while there is internet and the server is not yet reachable; once it is
            // reachable, polling stops until a loss is reported.
            if (internetConnection && !serverConnection)
            {
                if (lastServerCheckTime >= SERVER_CHECK_INTERVAL)
                {
                    NetworkManager.CheckServer(resp =>
                    {
                        if (resp.WithError())
                        {
                            // Only unavailable and transport errors mean the server is down; any
                            // other error still shows that it answered, so it counts as connected.
                            if (resp.error.code == ErrorCode.NOT_AVAILABLE || resp.error.code == ErrorCode.TRANSPORT_ERROR)
                            {
                                OnConnectionChanged(internetConnection, false, resp);
                            }
                            else
                            {
                                OnConnectionChanged(internetConnection, true);
                            }
                        }
                        else
                        {
                            OnConnectionChanged(internetConnection, true);
                        }
                    });

                    // Subtracts instead of zeroing, e.g. 10.02 becomes 0.02, so an overshoot
                    // carries into the next interval; the countdown restarts when the check is
                    // sent, not when the reply arrives.
                    lastServerCheckTime -= SERVER_CHECK_INTERVAL;
                }
                else
                {
                    // Unscaled time keeps polling running when Time.timeScale is zero.
                    lastServerCheckTime += Time.unscaledDeltaTime;
                }
            }
        }

        void OnConnectionChanged(bool internetConnection, bool serverConnection, IResponse response = null)
        {
            // Screens and mode change only when server reachability flips; an internet change
            // alone just updates the flags.
            if (this.serverConnection != serverConnection)
            {
                ShowHideNoConnection(serverConnection);
                ShowHideLockWindow(serverConnection);
                // Offline is the inverse of server reachability; the response from a failed check
                // is passed so SetOfflineMode can raise its error.
                SetOfflineMode(!serverConnection, response);
            }

            this.internetConnection = internetConnection;
            this.serverConnection = serverConnection;
            connectionChecked = true;
        }

        public void ShowNoInternet(float duration = 1f)
        {
            // Shows the screen for duration seconds, using an empty tween as the timer; tweens
            // already on it are removed first so that only the new timer hides it.
            var noConnectionScreen = WindowSystem.Show<NoInternetScreen>(x =>
            {
                x.OnParametersPass(true);
            });

            TweenerGlobal.instance.removeTweens(noConnectionScreen);

            TweenerGlobal.instance.addTween(noConnectionScreen, duration, 0, 0).tag(noConnectionScreen).onComplete(() =>
            {
                if (noConnectionScreen != null)
                {
                    noConnectionScreen.Hide();
                }
            });
        }

        void ShowHideNoConnection(bool hasConnection)
        {
            if (!hasConnection)
            {
                // Keeps the shown screen so that regaining the connection can hide it.
                noConnectionWindow = WindowSystem.Show<NoInternetScreen>(x =>
                {
                    x.OnParametersPass(false);
                });
            }
            else if (noConnectionWindow != null)
            {
                noConnectionWindow.Hide();
            }
        }

        void ShowHideLockWindow(bool hasConnection)
        {
            if (!hasConnection)
            {
                // The blocking screen appears only outside a battle, and only over a container
                // that does not allow staying while offline.
                if (Battle.current == null)
                {
                    var container = WindowSystem.GetCurrentWindow() as Container;
                    if (container != null && !container.supportOfflineModeToExit)
                    {
                        lockWindow = WindowSystem.Show<NoInternetScreen>(x =>
                        {
                            x.OnParametersPass(true);
                        });
                    }
                }
            }
            else if (lockWindow != null)
            {
                lockWindow.Hide();
            }
        }

        public static void TurnOffOfflineModeCheck()
        {
            instance.offlineModeCheckEnabled = false;
        }

        public static void SetOfflineMode(bool state, IResponse response = null)
        {
            // Applies the mode to the active platform and then notifies listeners; going online
            // while the platform user is not authenticated first runs a silent relogin, and
            // listeners hear of it only if that succeeds.
            var activeSocialPlatform = SocialUtils.GetActive();

            activeSocialPlatform.SetOfflineMode(state);

            // Errors are raised only when going offline with a failed response.
            if (state && response != null && response.WithError())
            {
                GameManager.RaiseError(response, false);
            }

            if (state || activeSocialPlatform.localUser.authenticated)
            {
                if (onModeChanged != null)
                {
                    onModeChanged(state);
                }

                WindowSystem.SendManualEvent(new OfflineModeChanged(state), false);
            }
            else if (state == false && activeSocialPlatform.localUser.authenticated == false)
            {
                instance.SilentRelogin_INTERNAL(() =>
                {
                    if (onModeChanged != null)
                    {
                        onModeChanged(state);
                    }

                    WindowSystem.SendManualEvent(new OfflineModeChanged(state), false);
                });
            }
        }

        void SilentRelogin_INTERNAL(Action onSuccess)
        {
            Debug.Log("SilentRelogin");

            // Authenticates, fetches the profile, stores it, and waits for the after-auth start
            // before calling onSuccess; a failure at any step ends the chain without calling
            // onSuccess.
            SocialUtils.GetActive().Authenticate(SocialUtils.GetActive().localUser, (bool authResult) =>
            {   
                if (authResult)
                {
                    NetworkManager.GetProfile(profileResponse =>
                    {
                        if (!profileResponse.WithError())
                        {
                            SocialUtils.GetActive().SetLocalProfile(profileResponse.data);
                            StartCoroutine(WaitForAfterAuth(() =>
                            {
                                if (onSuccess != null)
                                {
                                    onSuccess();
                                }
                            }));
                        }
                    });
                }
            });
        }

        IEnumerator WaitForAfterAuth(Action callback)
        {
            yield return StartCoroutine(GameManager.WaitForStartAfterAuth());

            callback();
        }
    }
}
