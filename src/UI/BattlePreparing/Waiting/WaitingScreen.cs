/*
 * Runs the screen between match setup and battle. It either asks the server for a live match or
 * replays a stored history item, shows the matched players and a countdown, then loads the map and
 * the gameplay window and hands control to the battle. Any OnParametersPass overload or
 * OnEmptyPass sets the state. OnShowBegin resets the per-show flags and lays out the screen, and
 * OnShowEnd either reuses a preset result or calls StartMatching. StartMatching chains Disconnect,
 * SaveHero, ChooseGameServer, Connect and Match; the result feeds OnMatchingResult, then
 * CountAndStart, PrepareBattle and CreateBattle, and finally ClearAndStart. The flags ready,
 * battlePrepared, battleLoaded and breakLoading decide whether MoveBack simply disconnects,
 * restarts the screen now, or waits for loading to finish before restarting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.BattlePreparing.Waiting.Components;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.UI.Other.MainLoader.Components;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Plugins.Analytics;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.UI.BattlePreparing.Waiting
{
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.Input;
    using BRINOLIO.Managers.Multiplayer;
    using Parameters = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Parameters;
    using Result = BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
    using HistoryItem = BRINOLIO.ServerApi.HistoryListTO.HistoryItem;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Social.Login;

    public class WaitingScreen : WaitingScreenBase
    {
        /// <summary>
        /// Countdown length in seconds that GetTimeout returns unless the match parameters set
        /// withoutMatchingTimeout, in which case the countdown is skipped.
        /// </summary>
        private const Int32 TIMEOUT = 3;
        /// <summary>
        /// The four step keys label the header as matching advances: step 1 when StartMatching
        /// begins, step 2 after the old connection is dropped and before the hero is saved, step 3
        /// once a game server is chosen, and step 4 after the connection succeeds.
        /// </summary>
        public LocalizationKey keyStep1;
        public LocalizationKey keyStep2;
        public LocalizationKey keyStep3;
        public LocalizationKey keyStep4;
        public LocalizationKey keyDescription;
        public LocalizationKey keyCOOP;
        public LocalizationKey keyFFA;
        /// <summary>
        /// Passed with the failing map id to FlowFunctionInfoFunction when OnMatchingResult cannot
        /// load the matched map.
        /// </summary>
        public LocalizationKey keyErrorLoadMap;
        public LocalizationKey keyErrorConnection;

        /// <summary>
        /// Looked up once in OnInit; OnShowBegin shows or hides them depending on whether a
        /// campaign is active.
        /// </summary>
        WindowLayoutElement playersContainer;
        WindowLayoutElement tipsContainer;
        WindowLayoutElement headerContainer;

        /// <summary>
        /// Fetched from Tag5 on every show and swapped to the Tag7 component when the matched map
        /// supplies custom loading images.
        /// </summary>
        ImageComponent background;
        PlayersListComponent players;
        ButtonComponent exitButton;
        TextComponent counter;
        GameInfoComponent header;
        /// <summary>
        /// Visible only in campaign mode, where it replaces the player list; UpdatePlayerUI writes
        /// progress into it only while it is visible.
        /// </summary>
        LoaderComponent localProgress;

        /// <summary>
        /// Set by MoveBack once battle preparation has started; the load-end callback and
        /// ClearAndStart check it and restart the screen instead of entering the battle.
        /// </summary>
        Boolean breakLoading = false;
        /// <summary>
        /// The gameplay window built in CreateBattle; while it is set, Break hides every window
        /// except this one and dontDestroy. ClearAndStart clears it when handing over to the
        /// battle.
        /// </summary>
        GameplayScreen gameplay;
        /// <summary>
        /// True from the moment CountAndStart begins the countdown until StopCounter runs; MoveBack
        /// restarts instead of disconnecting while it is true, and the console-key callbacks hide
        /// controls while it is true.
        /// </summary>
        Boolean ready = false;
        /// <summary>
        /// Makes UpdateCustomBackground pick a random image only once per show; OnShowBegin resets
        /// it.
        /// </summary>
        Boolean customBackground = false;
        /// <summary>
        /// When true, OnShowEnd ignores a preset matching result and requests a new match; only the
        /// four-argument OnParametersPass sets it.
        /// </summary>
        Boolean restart = false;
        /// <summary>
        /// battlePrepared is set in PrepareBattle and battleLoaded when a live match finishes
        /// loading; together they decide whether MoveBack can restart at once or must defer.
        /// </summary>
        Boolean battlePrepared = false;
        Boolean battleLoaded = false;
        Parameters matchParameters = new Parameters();
        /// <summary>
        /// A non-null history item marks replay mode: no server matching, no Ready call, no
        /// progress subscription, and the battle runs as Battle.Mode.Replay.
        /// </summary>
        HistoryItem historyItem;
        /// <summary>
        /// A preset result; when set, OnMatchingResult uses it instead of the server result and
        /// CountAndStart goes straight to PrepareBattle without calling MultiplayerManager.Ready.
        /// </summary>
        Result historyMatchingResult;
        /// <summary>
        /// Filled by OnUpdateMatching and attached by reference to the result, so CreateBattle
        /// passes the same groups the player list was built from.
        /// </summary>
        List<PlayersGroup> groups = new List<PlayersGroup>();

        /// <summary>
        /// Defaults are filled first because FillDefaultMatchParameters clears historyItem;
        /// reversing the two lines would lose the replay.
        /// </summary>
        public void OnParametersPass(HistoryItem historyItem)
        {
            this.FillDefaultMatchParameters();
            this.historyItem = historyItem;
        }

        /// <summary>
        /// The defaults are replaced wholesale by the passed parameters; filling them first only
        /// serves to clear any earlier history item and preset result.
        /// </summary>
        public void OnParametersPass(Parameters matchParameters)
        {
            this.FillDefaultMatchParameters();
            this.matchParameters = matchParameters;
        }

        /// <summary>
        /// The restart flag is not touched here, so it keeps whatever value it already had.
        /// </summary>
        public void OnParametersPass(Parameters matchParameters, Result matchResult)
        {
            this.FillDefaultMatchParameters();
            this.matchParameters = matchParameters;
            this.historyMatchingResult = matchResult;
        }

        public void OnParametersPass(Parameters matchParameters, Result matchResult, Boolean restart)
        {
            this.FillDefaultMatchParameters();
            this.matchParameters = matchParameters;
            this.historyMatchingResult = matchResult;
            this.restart = restart;
        }

        /// <summary>
        /// historyItem is cleared explicitly because FillDefaultMatchParameters returns without
        /// clearing anything when there is no local profile.
        /// </summary>
        public override void OnEmptyPass()
        {
            base.OnEmptyPass();
            this.FillDefaultMatchParameters();
            this.historyItem = null;
        }

        /// <summary>
        /// Returns without changing any state when the active social platform has no local profile;
        /// otherwise it drops replay state and builds fresh parameters for the local hero.
        /// </summary>
        public void FillDefaultMatchParameters()
        {
            var localProfile = SocialUtils.GetActive().GetLocalProfile();
            if (localProfile == null) return;
            
            this.historyItem = null;
            this.historyMatchingResult = null;
            this.matchParameters = new Parameters();
            this.matchParameters.FillHeroInfos(SocialUtils.GetActive().GetLocalProfiles());
            this.matchParameters.heroClientId = localProfile.heroClientId;
            // Default mode, tower-destroy win condition and mapId 0, so the map is left for the
            // server to choose from the list below.
            this.matchParameters.mode = (int)BRINOLIO.Database.Map.Mode.Default;
            this.matchParameters.winMode = (int)BRINOLIO.Gameplay.Modules.Mods.ModType.TowerDestroy;
            this.matchParameters.mapId = 0;
            this.matchParameters.maps = MapsManager.GetMapsForMatching();
            this.matchParameters.real = NetworkManager.instance.board.realMatch;
            this.matchParameters.group = UsersManager.context.group;
            this.matchParameters.emulator = NetworkManager.instance.board.inEmulator;
            // Zero conditions keeps ArenaManager inactive, because OnShowBegin activates it only
            // for conditions > 0.
            this.matchParameters.conditions = 0;
            this.matchParameters.withoutGameplayTimeout = true;
        }

        public override void OnInit()
        {
            base.OnInit();

            this.GetLayoutComponent(out this.players, LayoutTag.Tag0);
            this.GetLayoutComponent(out this.exitButton, LayoutTag.Tag14);
            this.GetLayoutComponent(out this.counter, LayoutTag.Tag2);
            this.GetLayoutComponent(out this.header, LayoutTag.Tag4);
            this.GetLayoutComponent(out this.localProgress, LayoutTag.Tag0);
            this.playersContainer = this.GetLayoutContainer(LayoutTag.Tag1);
            this.headerContainer = this.GetLayoutContainer(LayoutTag.Tag4);
            this.tipsContainer = this.GetLayoutContainer(LayoutTag.Tag6);
        }

        /// <summary>
        /// Drops every reference so a reused window instance cannot see results from an earlier
        /// match; groups is replaced with a fresh empty list for the next show.
        /// </summary>
        public override void OnDeinit(Action callback)
        {
            base.OnDeinit(callback);

            // ready and customBackground are left for OnShowBegin to reset.
            this.breakLoading = false;
            this.battlePrepared = false;
            this.battleLoaded = false;

            this.playersContainer = null;
            this.tipsContainer = null;
            this.headerContainer = null;

            this.background = null;
            this.players = null;
            this.exitButton = null;
            this.counter = null;
            this.header = null;
            this.localProgress = null;
            this.matchParameters = null;
            this.historyItem = null;
            this.historyMatchingResult = null;
            this.gameplay = null;
            
            this.groups.Clear();
            this.groups = new List<PlayersGroup>();
        }

        /// <summary>
        /// Dereferences matchParameters directly, so a parameter pass or OnEmptyPass must have set
        /// it after any OnDeinit nulled it.
        /// </summary>
        public override void OnShowBegin()
        {
            base.OnShowBegin();

            this.ready = false;
            this.customBackground = false;
            this.breakLoading = false;
            this.battlePrepared = false;
            this.battleLoaded = false;

            this.players.Clear();

            this.counter.Hide(true);
            this.header.SetInfo(this.matchParameters, String.Empty);
            // Reset to the Tag5 background on every show; UpdateCustomBackground may later switch
            // to Tag7.
            this.GetLayoutComponent(out this.background, LayoutTag.Tag5);

            ArenaManager.SetActive(matchParameters.conditions > 0);
            ArenaManager.OnMatching(this.matchParameters);

            this.localProgress.SetProgress(0f, true);
            // In a campaign the exit button, player list, tips and header are hidden and only the
            // local progress bar is shown; otherwise the exit button calls MoveBack.
            if (CampaignManager.IsActive())
            {
                this.exitButton.GetLayoutRoot().Hide();
                this.playersContainer.Hide();
                this.localProgress.Show();
                this.tipsContainer.Hide();
                this.headerContainer.Hide();
                this.header.SetInfo(this.matchParameters, String.Empty);
            }
            else
            {
                this.exitButton.GetLayoutRoot().Show();
                this.exitButton.SetCallback(() =>
                {
                    this.MoveBack();
                });
                this.playersContainer.Show();
                this.headerContainer.Show();
                this.tipsContainer.Hide();
                this.localProgress.Hide();
            }
        }

        public override void OnShowEnd()
        {
            base.OnShowEnd();

            // Controller keys mirror the exit button: the back key calls MoveBack, and once the
            // countdown has started (ready) the keys hide.
            var buttons = this.GetModule<ConsoleKeys>();
            if (buttons != null)
            {
                buttons.Clear();
                buttons.AddBackButton(() =>
                {
                    this.MoveBack();
                });
                // With controller input active the on-screen exit button always hides; without it,
                // the exit button is shown only while ready is false.
                buttons.RegisterInput(() =>
                {
                    if (this.ready)
                    {
                        buttons.Hide();
                    }
                    else
                    {
                        buttons.Show();
                        buttons.Show(BRINOLIO.Managers.Input.Manager.InputKey.B);
                    }

                    this.exitButton.GetLayoutRoot().Hide();
                });
                buttons.RegisterNoInput(() =>
                {
                    if (this.ready)
                    {
                        this.exitButton.GetLayoutRoot().Hide();
                    }
                    else
                    {
                        this.exitButton.GetLayoutRoot().Show();
                    }
                });
                buttons.ChangeInput();
                // In a campaign or a replay there is no back action to offer, so the console keys
                // stay hidden.
                if (CampaignManager.IsActive() || this.historyItem != null)
                {
                    buttons.Hide();
                }
            }

            // A replay becomes a preset Result, which sends it down the branch below without
            // contacting the matching server.
            if (this.historyItem != null)
            {
                this.historyMatchingResult = new Result(this.historyItem);
            }

            // A preset result skips server matching and goes straight to the player list and
            // countdown, unless restart asks for a new match.
            if (this.historyMatchingResult != null && this.restart == false)
            {
                this.OnMatchingResult(this.historyMatchingResult);
                this.CountAndStart(this.GetTimeout());
            }
            else
            {
                this.StartMatching();
            }
        }

        /// <summary>
        /// Picks one loading image per show from the map preferences; nothing changes when the map
        /// has none or an image was already chosen.
        /// </summary>
        void UpdateCustomBackground(MapBaseInfo mapInfo)
        {
            if (this.customBackground == true) return;

            var resources = mapInfo.preferences.customLoadingImagesResource;
            if (resources != null && resources.Length > 0)
            {
                this.customBackground = true;
                this.GetLayoutComponent(out this.background, LayoutTag.Tag7);
                // Random.Range with int arguments excludes the upper bound, so with 3 resources
                // the index is 0, 1 or 2.
                var resource = resources[UnityEngine.Random.Range(0, resources.Length)];
                
                // The background is shown only after SetImage reports that the image is set.
                this.background.SetImage(resource, () =>
                {
                    this.background.Show(true);
                });
            }
        }

        /// <summary>
        /// A zero result makes CountAndStart skip the tween and start preparing at once; subclasses
        /// may override it.
        /// </summary>
        protected virtual Int32 GetTimeout()
        {
            if (this.matchParameters.withoutMatchingTimeout == true)
            {
                return 0;
            }
            
            return WaitingScreen.TIMEOUT;
        }

        /// <summary>
        /// Runs the server side of matching as a chain of callbacks, each one resuming only while
        /// the window is still active.
        /// </summary>
        void StartMatching()
        {
            this.players.Clear();
            this.StopCounter();

            // Copying the field to a local means the lambdas below keep these parameters even if
            // the field is later replaced or nulled by OnDeinit.
            var matchParameters = this.matchParameters;
            if (matchParameters.withoutMatchingTimeout == true)
            {
                this.counter.Hide(true);
                var buttons = this.GetModule<ConsoleKeys>();
                if (buttons != null)
                {
                    buttons.ChangeInput();
                }
            }
            else
            {
                this.counter.Show();
                var buttons = this.GetModule<ConsoleKeys>();
                if (buttons != null)
                {
                    buttons.ChangeInput();
                }
            }
            
            this.counter.SetText(String.Empty);
            this.header.SetInfo(matchParameters, this.keyStep1);

            // Marks the user busy while matching; MoveBack and Break set the state back to Online.
            SocialUtils.GetActive().GetLocalProfileForEdit().SetState(UserState.OnlineAndBusy);
            
            // Connects to the chosen server and, once connected, requests the match; the match
            // completion reads the stored result from MultiplayerManager, fills the player list
            // and starts the countdown.
            Action<String, Int32> onGameServerChoosed = (host, port) => 
            {
                this.header.SetInfo(matchParameters, keyStep3);
                MultiplayerManager.Connect(host, port, matchParameters, () =>
                {
                    this.header.SetInfo(matchParameters, keyStep4);
                    this.counter.SetText(String.Empty);
                    if (this.historyItem == null)
                    {
                        MultiplayerManager.SetOnPlayerDisconnected((colorIndex) =>
                        {
                        });
                    }
                    MultiplayerManager.Match(matchParameters, (result) =>
                    {
                    }, () =>
                    {
                        this.OnMatchingResult(MultiplayerManager.GetMatchingResult());
                        this.CountAndStart(this.GetTimeout());
                    });
                }, () =>
                {
                    // The last Connect callback logs a disconnect and forces the window back, but
                    // only if it is still the active window.
                    if (this.GetActiveState() == ActiveState.Active)
                    {
                        UnityEngine.Debug.LogError("Disconnected from server");
                        this.MoveBack(true);
                    }
                });
            };
            
            // Starts from the default host and port that UsersManager provides; campaigns use them
            // directly, and other modes ask the server to choose.
            Action onHeroSaved = () =>
            {
                UnityEngine.Debug.LogWarning(this.GetActiveState());
                if (this.GetActiveState() != ActiveState.Active) return;
                
                String host = UsersManager.instance.GetGameHost();
                Int32 port = UsersManager.instance.GetGamePort();

                if (CampaignManager.IsActive() == true)
                {
                    onGameServerChoosed.Invoke(host, port);
                }
                else
                {
                    NetworkManager.ChooseGameServer(matchParameters, (response) =>
                    {
                        if (this.GetActiveState() != ActiveState.Active)
                        {
                            return;
                        }
                        // The chosen server overrides the defaults only field by field: a null
                        // host or a port of 0 keeps the default value.
                        if (response.WithError() == false)
                        {
                            if (response.data.host != null)
                            {
                                host = response.data.host;
                            }
                            if (response.data.port > 0)
                            {
                                port = response.data.port;
                            }
                            onGameServerChoosed.Invoke(host, port);
                        }
                        else
                        {
                            // On error the message is shown, the profile is fetched again, and
                            // only then does the window move back.
                            UnityEngine.Debug.LogError("Disconnect because of ChooseServer error: " + response.error.code + ", " + response.error.text);
                            LoginScreen.ShowErrorByResponse(response.error, () =>
                            {
                                NetworkManager.GetProfile((result) =>
                                {
                                    MoveBack();
                                });
                            });
                        }
                    });
                }
            };

            this.players.HideLoaders();

            // Campaigns skip disconnecting and saving the hero and go straight to the server step.
            if (CampaignManager.IsActive() == true)
            {
                onHeroSaved.Invoke();
            }
            else
            {
                // Any earlier connection is dropped before the hero is saved; an analytics event
                // records the hero only after a successful save.
                MultiplayerManager.Disconnect(() =>
                {
                    this.header.SetInfo(matchParameters, keyStep2);
                    NetworkManager.SaveHero(matchParameters.heroClientId, matchParameters.heroSkinIndex, matchParameters.heroSkinBuildingIndex, (response) =>
                    {
                        if (this.GetActiveState() != ActiveState.Active)
                        {
                            return;
                        }
                        if (response.WithError() == false)
                        {
                            UnityEngine.UI.Windows.Plugins.Analytics.Analytics.SendEvent("Matching", "hero", matchParameters.heroClientId.ToString());
                            onHeroSaved.Invoke();
                        }
                        else
                        {
                            UnityEngine.Debug.LogError("Disconnect because of save hero error: " + response.error.code + ", " + response.error.text);
                            LoginScreen.ShowErrorByResponse(response.error, () =>
                            {
                                NetworkManager.GetProfile((result) =>
                                {
                                    MoveBack();
                                });
                            });
                        }
                    });
                });
            }            
        }

        /// <summary>
        /// Entry point for both live and preset results; it fills the header and player list,
        /// loading the map first when one is assigned.
        /// </summary>
        public void OnMatchingResult(Result result)
        {
            if (this == null) return;

            // A preset result replaces the incoming one and is pushed into MultiplayerManager, so
            // later GetMatchingResult calls in CreateBattle and the spectator checks see the same
            // data.
            if (this.historyMatchingResult != null && this.matchParameters != null)
            {
                result = this.historyMatchingResult;
                MultiplayerManager.SetMatchingResult(result);
            }

            var count = result.players;
            if (CampaignManager.IsActive() == true)
            {
                this.header.SetInfo(this.matchParameters, String.Empty);
            }
            else
            {
                this.header.SetInfo(this.matchParameters, String.Empty);
            }

            // mapId below 1 means no map yet, so the result's player count is used; otherwise the
            // loaded map's player list sets the count and may supply a custom background.
            if (result.mapId < 1)
            {
                this.OnUpdateMatching(result, count);
            }
            else
            {
                BRINOLIO.Managers.BaseManager<MapsManager>.instance.LoadMap(result.mapId, (mapInfo) =>
                {
                    this.UpdateCustomBackground(mapInfo);
                    this.OnUpdateMatching(result, mapInfo.GetPlayers().Count);
                }, () =>
                {
                    // A failed map load shows keyErrorLoadMap with the map id and leaves the
                    // screen.
                    UnityEngine.Debug.LogError(String.Format("Disconnect while trying load map with id: {0}", result.mapId));
                    this.FlowFunctionInfoFunction(this.keyErrorLoadMap, result.mapId);

                    this.MoveBack();
                }, BRINOLIO.Managers.AIComplexity.Any, BRINOLIO.Gameplay.Battle.Mode.Default);
            }
        }
        
        /// <summary>
        /// Rebuilds the player list and groups from the result; in a campaign it stops after
        /// clearing, leaving groups empty.
        /// </summary>
        void OnUpdateMatching(Result result, Int32 playersCount)
        {
            if (this == null) return;

            this.players.Clear();

            this.groups.Clear();

            if (CampaignManager.IsActive() == true)
            {
                return;
            }
            
            var players = result.connectedPlayers;
            var mode = result.mode;

            // Resizing a local copy leaves result.connectedPlayers as it was. With 2 connected
            // players and a 4-player map, the array gets two null slots; with 5 connected players
            // it is cut to 4.
            Array.Resize(ref players, playersCount);
            
            this.header.SetInfo(this.matchParameters, String.Empty);
            // Groups are written into this.groups and shared by reference with result.groups, so
            // CreateBattle and the player list use one list.
            MapsManager.GetPlayerGroups(mode, players.ToList(), this.groups);
            result.groups = this.groups;
            
            this.players.SetPlayers(mode, playersCount, this.groups);
        }

        /// <summary>
        /// Before preparation, a screen that has not reached the countdown disconnects, cleans up
        /// and hides, while one in the countdown restarts. After preparation it sets breakLoading
        /// and restarts only if loading has already ended; otherwise the restart waits for the
        /// load-end callback or ClearAndStart.
        /// </summary>
        protected virtual void MoveBack(Boolean forced = false, WindowBase dontDestroy = null)
        {
            SocialUtils.GetActive().GetLocalProfileForEdit().SetState(UserState.Online);

            if (this.battlePrepared == false)
            {
                if (this.ready == false)
                {
                    MultiplayerManager.Disconnect(() =>
                    {
                        MultiplayerManager.CleanUp();
                        this.Hide();
                    });
                }
                else
                {
                    this.Restart(dontDestroy);
                }
            }
            else
            {
                this.breakLoading = true;
                if (this.battleLoaded == true)
                {
                    this.Restart(dontDestroy);
                }
            }
        }

        /// <summary>
        /// Rebuilds the waiting screen with the same parameters and preset result. A live match has
        /// no preset result, so the new screen starts matching again.
        /// </summary>
        void Restart(WindowBase dontDestroy = null)
        {
            // Copied before Break because the hide that Break triggers may run OnDeinit, which
            // nulls these fields.
            var matchParameters = this.matchParameters;
            var historyMatchingResult = this.historyMatchingResult;
            
            this.Break(dontDestroy, immediately: true, callback: () => 
            {
                WindowSystem.Show<WaitingScreen>((obj) =>
                {
                    obj.OnParametersPass(matchParameters, historyMatchingResult);
                });
            });
        }

        /// <summary>
        /// Tears down in a fixed order: stop this window's tweens, close the battle, disconnect,
        /// refresh the profile, then hide. The callback runs only after the hide.
        /// </summary>
        public void Break(WindowBase dontDestroy = null, Boolean immediately = false, Action callback = null)
        {
            global::TweenerGlobal.instance.removeTweens(this);
            
            GameManager.CloseBattle(() =>
            {
                MultiplayerManager.Disconnect(() =>
                {
                    NetworkManager.GetProfile((response) =>
                    {
                        // The refreshed profile is applied only on success, but the Online state
                        // and the multiplayer cleanup run either way.
                        if (response.WithError() == false)
                        {
                            SocialUtils.GetActive().SetLocalProfile(response.data);
                        }
                        SocialUtils.GetActive().GetLocalProfileForEdit().SetState(UserState.Online);

                        MultiplayerManager.CleanUp();
                        
                        // Once a gameplay window exists, all other windows are cleared except this
                        // one and dontDestroy, and the default windows come back before this one
                        // hides.
                        if (this.gameplay != null)
                        {
                            var list = new List<WindowBase>() { this, dontDestroy };
                            
                            WindowSystem.HideAllAndClean(list, () =>
                            {
                                WindowSystem.ShowDefault();
                                this.Hide(immediately);

                                if (callback != null) callback();
                            }, immediately: immediately);
                        }
                        else
                        {
                            this.Hide(immediately);

                            if (callback != null) callback();
                        }
                    });
                });
            });
        }

        /// <summary>
        /// Does nothing unless a countdown is running; otherwise it hides the counter, refreshes
        /// console input and removes this window's game-time tweens.
        /// </summary>
        void StopCounter()
        {
            if (this.ready == false) return;

            this.ready = false;
            
            this.counter.Hide();
            var buttons = this.GetModule<ConsoleKeys>();
            if (buttons != null)
            {
                buttons.ChangeInput();
            }
            global::TweenerGlobal.gameTimeInstance.removeTweens(this);
        }
        
        /// <summary>
        /// Runs at most once per show, guarded by ready. A live match calls
        /// MultiplayerManager.Ready before PrepareBattle, while a preset result prepares directly.
        /// </summary>
        void CountAndStart(Int32 time)
        {
            if (this.ready == true) return;

            this.ready = true;
            var buttons = this.GetModule<ConsoleKeys>();
            if (buttons != null)
            {
                buttons.ChangeInput();
            }
            else
            {
                this.exitButton.GetLayoutRoot().Hide();
            }
            
            Action callback = () => 
            {
                if (this.historyMatchingResult == null)
                {
                    MultiplayerManager.Ready(result =>
                    {
                        this.PrepareBattle();
                    });
                }
                else
                {
                    this.PrepareBattle();
                }
            };
            
            // With time 3 the counter is updated on each tween step with the value rounded to a
            // whole number, for example 2.6 shows as 3. When it finishes, a 1-second tween on the
            // background runs before the callback.
            if (time > 0)
            {
                this.counter.Show(true);
                TweenerGlobal.instance.removeTweens(this);

                TweenerGlobal.instance.addTween(this, time, time, 0f).tag(this).onUpdate((w, value) =>
                {
                    if (this == null) return;

                    this.counter.SetValue(Mathf.RoundToInt(value), TextValueFormat.OneUnit);
                }).onComplete(() =>
                {
                    if (this == null) return;

                    this.counter.Hide();
                    TweenerGlobal.instance.removeTweens(this.background);
                    TweenerGlobal.instance.addTween(this.background, 1f, 0f, 1f).tag(this.background).onUpdate((obj, value) =>
                    {
                    }).onComplete(() =>
                    {
                        callback();
                    });
                });
            }
            else
            {
                // A zero timeout hides the counter and prepares immediately.
                this.counter.Hide();
                callback();
            }
        }

        /// <summary>
        /// Marks preparation started and switches the player rows to progress bars; in a live match
        /// it also listens for per-player load progress and for the all-ready signal. Both modes
        /// then build the battle.
        /// </summary>
        void PrepareBattle()
        {
            this.battlePrepared = true;
            this.players.ShowProgress();
            
            if (this.historyItem == null)
            {
                MultiplayerManager.SubscribeProgressReceived((progressData) =>
                {
                    for (Int32 i = 0; i < progressData.items.Length; ++i)
                    {
                        var data = progressData.items[i];
                        // A connected entry updates that player's bar; a disconnected one goes to
                        // KickPlayer, which restarts the screen.
                        if (data.connected == true)
                        {
                            this.UpdatePlayerUI(data.userId, data.value);
                        }
                        else
                        {
                            this.KickPlayer(data.userId);
                        }
                    }
                }, (to) =>
                {
                    // A local user listed among the spectators does not call ClearAndStart here.
                    UnityEngine.Debug.Log("ON ALL PLAYERS READY");
                    if (MultiplayerManager.GetMatchingResult().spectators != null && MultiplayerManager.GetMatchingResult().spectators.Any(x => x.id == SocialUtils.GetActive().GetLocalProfile().serverUserId) == true)
                    {
                    }
                    else
                    {
                        this.ClearAndStart();
                    }
                });
            }

            this.CreateBattle();
        }

        /// <summary>
        /// Any disconnected player with a positive id restarts the whole waiting screen; ids of 0
        /// or below are only logged.
        /// </summary>
        void KickPlayer(Int64 userId)
        {
            UnityEngine.Debug.Log("KickPlayer: " + userId);
            if (userId > 0)
            {
                this.Restart();
            }
        }

        /// <summary>
        /// Progress goes to the campaign bar when it is visible, and to whichever player row
        /// matches playerId; the null-checked chain skips rows without user info.
        /// </summary>
        void UpdatePlayerUI(Int64 playerId, Single progress)
        {
            if (this.localProgress.IsVisible() == true)
            {
                this.localProgress.SetProgress(progress, false);
            }

            this.players.SetProgress((e) =>
            {
                return (e != null && e.GetUserInfo() != null && e.GetUserInfo().GetInfo() != null && e.GetUserInfo().GetInfo().user != null && e.GetUserInfo().GetInfo().user.id == playerId);
            }, progress);
        }

        /// <summary>
        /// Clears the game and hides every window except this one, then picks the result and battle
        /// mode, loads the map and creates the gameplay window. A live match reports load progress
        /// to the server and waits for the all-ready signal; a replay starts by itself once loading
        /// ends.
        /// </summary>
        private void CreateBattle()
        {
            UnityEngine.Debug.Log("CleanUp");
            GameManager.CleanUp(() =>
            {
                UnityEngine.Debug.Log("HideAllAndClean");
                WindowSystem.HideAllAndClean(this, () =>
                {
                    this.header.SetInfo(this.matchParameters, String.Empty);
                    var battleMode = Battle.Mode.Default;
                    Result result = null;
                    // Live matches use the stored server result, and replays use the preset
                    // result; both get the current groups attached.
                    if (this.historyItem == null)
                    {
                        result = MultiplayerManager.GetMatchingResult();
                        result.groups = this.groups;
                        battleMode = Battle.Mode.Default;
                    }
                    else
                    {
                        result = this.historyMatchingResult;
                        result.groups = this.groups;
                        battleMode = Battle.Mode.Replay;
                    }

                    // Spectator mode overrides both Default and Replay whenever the local user's
                    // server id is in the stored result's spectators.
                    if (MultiplayerManager.GetMatchingResult().spectators != null && MultiplayerManager.GetMatchingResult().spectators.Any(x => x.id == SocialUtils.GetActive().GetLocalProfile().serverUserId) == true)
                    {
                        battleMode = Battle.Mode.Spectator;
                    }
                    
                    UnityEngine.Debug.Log("LoadMap");
                    
                    BaseManager<MapsManager>.instance.LoadMap(result.mapId, (mapData) =>
                    {
                        UnityEngine.Debug.Log("START LOADING: " + result.mapId + " :: " + (mapData != null));
                        
                        if (this.historyItem == null)
                        {
                            MultiplayerManager.SetProgress(0f);
                        }

                        try
                        {
                            // In a live match progress is sent to the server; in a replay each
                            // connected player's row is updated directly, which requires
                            // connectedPlayers to hold at least result.players entries.
                            System.Action<Single> callback = (Single progress) =>
                            {
                                if (this.historyItem == null)
                                {
                                    MultiplayerManager.SetProgress(progress);
                                }
                                else
                                {
                                    for (Int32 i = 0; i < result.players; ++i)
                                    {
                                        var userId = result.connectedPlayers[i].user.id;
                                        this.UpdatePlayerUI(userId, progress);
                                    }
                                }
                            };

                            this.gameplay = this.FlowGameplay((w) =>
                            {
                                // The map's audio id replaces the window's only when it is
                                // positive.
                                if (mapData.audio.id > 0)
                                {
                                    w.audio.id = mapData.audio.id;
                                }
                            },
                            map: mapData,
                            mode: battleMode,
                            onProgress: callback,
                            result: result,
                            matchingParameters: this.matchParameters,
                            historyItem: this.historyItem);
                            
                            // Runs when loading begins and finishes the load. Energy is spent on
                            // real matches. In a live match it either restarts because the user
                            // left during loading, or reports completion and waits for the
                            // server's all-ready signal.
                            this.gameplay.OnLoadBegin(() =>
                            {
                                try
                                {
                                    this.gameplay.OnLoadEnd();

                                    if (this.matchParameters.real == true)
                                    {
                                        SocialUtils.GetActive().GetLocalProfileForEdit().SubtractEnergy(1);
                                    }

                                    if (this.historyItem == null)
                                    {
                                        this.battleLoaded = true;

                                        if (this.breakLoading == true)
                                        {
                                            this.Restart();
                                        }
                                        else
                                        {
                                            MultiplayerManager.SetProgress(1.0f, completed: true);
                                        }
                                    }
                                    else
                                    {
                                        // Replays have no server to signal readiness, so progress
                                        // is forced to full and the battle starts here.
                                        callback(1.0f);
                                        this.ClearAndStart();
                                    }
                                }
                                catch (UnityEngine.UnityException e)
                                {
                                    // Only UnityException is caught; the gameplay window is hidden
                                    // and the screen is forced back.
                                    UnityEngine.Debug.LogError(String.Format("Exception: {0}", e.Message));
                                    if (this.gameplay != null) this.gameplay.Hide();
                                    this.MoveBack(true);
                                }
                            });
                        }
                        catch (UnityException e)
                        {
                            UnityEngine.Debug.LogError(String.Format("Exception: {0}", e.Message));
                            if (this.gameplay != null) this.gameplay.Hide();
                            this.MoveBack(true);
                        }
                    }, () =>
                    {
                        // A failed map load hides any gameplay window and forces the screen back.
                        UnityEngine.Debug.LogError("Map Loading Error");
                        
                        if (this.gameplay != null) this.gameplay.Hide();
                        this.MoveBack(true);
                    }, this.matchParameters.GetAIComplexity(), BRINOLIO.Gameplay.Battle.Mode.Default);
        
                }, destroy: true, immediately: true);
            });
        }

        /// <summary>
        /// If the user left during loading, it restarts. Otherwise it hides every window except the
        /// battle's own windows and this one, makes the battle visible, and then hides this screen.
        /// </summary>
        void ClearAndStart()
        {
            if (this.breakLoading == true)
            {
                this.Restart();
            }
            else
            {
                var windows = this.gameplay.GetBattleWindows();
                windows.Add(this);
                // Clearing the reference hands the gameplay window over to the battle before this
                // screen hides.
                this.gameplay = null;
                WindowSystem.HideAllAndClean(windows, () =>
                {
                    Battle.current.OnBattleVisible();

                    this.Hide();
                });
            }
        }

    }

}
