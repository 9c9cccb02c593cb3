/*
 * Runs one battle from the window side. It takes a map and matching parameters, then loads the
 * battle, HUD, background and scenery in a chain of callbacks while reporting progress. When the
 * battle ends, it routes to the campaign or multiplayer result flow before returning to the menu.
 * Results arrive asynchronously, so showStatesResult holds the multiplayer result screen until the
 * match history is known, and whichever of OnEndGame or EndMultiplayer runs last shows it. Each
 * frame, LateUpdate keeps the canvas, HUD and inner cameras matched to the render engine's camera
 * and scale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Debug = UnityEngine.Debug;

using BRINOLIO.Database;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.UI.Gameplay.GameplayBackground;

using BRINOLIO.UI.Menu;
using MultiplayerCustomTab = BRINOLIO.UI.Menu.MultiplayerCustomTab;
using BRINOLIO.UI.Mobile.Campaign.Defeat;
using BRINOLIO.UI.Other.FullscreenVideo;

using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.Replays;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Mobile.Campaign.Campaign;

namespace BRINOLIO.UI.Gameplay.Gameplay {
    /// <summary>
    /// Window for a single battle: it owns the battle's HUD and background windows, the spawned
    /// scenery objects, and the results gathered as the battle ends.
    /// </summary>
    public class GameplayScreen : GameplayScreenBase, IGameplayScreen {

        public Transform camerasRoot;
        /// <summary>
        /// LateUpdate copies the render engine camera's orthographic size and clip planes into
        /// these cameras each frame; the back set is applied with false and the front set with true
        /// on show and camera reset.
        /// </summary>
        public Camera[] innerCamerasBack;
        public Camera[] innerCamerasFront;
        public Camera[] innerCamerasFrontEditor;

        public Transform sceneLight;
        public ME.FSREngineRenderer renderEngine;

        /// <summary>
        /// OnPreInit picks the layout preferences: gamePrefs by default, editorPrefs when the
        /// battle mode is Editor.
        /// </summary>
        public WindowLayoutPreferences gamePrefs;
        public WindowLayoutPreferences editorPrefs;

        private GameplayComponent gameplay;
        private HUDScreen hud;
        private GameplayBackgroundScreen back;
        /// <summary>
        /// Set in OnLoadEnd only when the battle runs in editor mode, and stays null otherwise.
        /// </summary>
        [NonSerialized]
		public EditorTools.EditorHUD.EditorHUDScreen editor;

        /// <summary>
        /// Parameter passing sets these, and loading reads them once it starts.
        /// </summary>
        private MapBaseInfo map;
        private Battle.Mode battleMode;
        private Action<float> onProgress;
        private MultiplayerManager.Matching.Result result;
        private MultiplayerManager.Matching.Parameters matchingParameters;
		private HistoryListTO.HistoryItem historyItem;

        /// <summary>
        /// Scenery objects spawned during loading. Each stays null if its load fails, and UnloadPre
        /// recycles and clears them.
        /// </summary>
        private MapMisc frontObject;
        private MapMisc backObject;

        /// <summary>
        /// Deferred multiplayer result screen. EndMultiplayer sets it and runs it at once if the
        /// history item is already known; otherwise OnEndGame runs it when the history arrives.
        /// Either caller clears it so it runs once.
        /// </summary>
        private Action showStatesResult;
        /// <summary>
        /// Filled by the end-of-game server callbacks in OnEndGame, or built locally in the
        /// campaign test flow, and handed to the end match screen.
        /// </summary>
        private HistoryListTO.HistoryItem resultHistoryItem;
        private Battle.BattleDropTO resultBattleDrop;

        /// <summary>
        /// FillParametersPass resets every parameter first, then this overwrites the progress
        /// callback and matching data; in the reverse order the reset would wipe them.
        /// </summary>
        public void OnParametersPass(MapBaseInfo map, Battle.Mode mode, Action<float> onProgress, MultiplayerManager.Matching.Result result, MultiplayerManager.Matching.Parameters matchingParameters) {

            this.FillParametersPass(map, mode);
			
			this.onProgress = (value) => onProgress(value);
            this.result = result;
            this.matchingParameters = matchingParameters;
        }

		/// <summary>
		/// Same as the five-argument overload but also keeps a history item, which OnLoadBegin
		/// passes to the battle's own loading.
		/// </summary>
		public void OnParametersPass(MapBaseInfo map, Battle.Mode mode, Action<float> onProgress, MultiplayerManager.Matching.Result result, MultiplayerManager.Matching.Parameters matchingParameters, HistoryListTO.HistoryItem historyItem) {

			this.OnParametersPass(map, mode, onProgress, result, matchingParameters);

			this.historyItem = historyItem;
		}
        /// <summary>
        /// Sets map and mode and clears the rest. The no-op progress callback lets loading report
        /// progress without a null check.
        /// </summary>
        public void FillParametersPass(MapBaseInfo map, Battle.Mode mode) {
            this.map = map;
            this.battleMode = mode;
            this.onProgress = (p) => { };
            this.result = null;
            this.matchingParameters = null;
			this.historyItem = null;
        }

        public override void OnPreInit() {
            base.OnPreInit();

            this.GetCurrentLayout().layoutPreferences = this.gamePrefs;
            if (this.battleMode == Battle.Mode.Editor) {
                this.GetCurrentLayout().layoutPreferences = this.editorPrefs;
            }

        }

        public override void OnInit() {
            base.OnInit();

            // Fetches the gameplay component from the layout; OnLoadBegin, OnLoadEnd and
            // LateUpdate all use it.
            this.GetLayoutComponent(out this.gameplay);

        }

        public override void OnShowBegin() {
            base.OnShowBegin();

            this.ApplyInnerCameras(this.innerCamerasBack, false);
            this.ApplyInnerCameras(this.innerCamerasFront, true);

        }

        public override void OnCameraReset() {
            base.OnCameraReset();

            // A camera reset repeats the show-time setup so the inner cameras stay configured.
            this.ApplyInnerCameras(this.innerCamerasBack, false);
            this.ApplyInnerCameras(this.innerCamerasFront, true);

        }

        /// <summary>
        /// Lists the battle's windows in this order: this window, the HUD, the background, then the
        /// map tutorial's windows. The HUD and background are only created during OnLoadBegin, so
        /// earlier calls can add null entries.
        /// </summary>
        public List<WindowBase> GetBattleWindows() {

            var result = new List<WindowBase>();
            result.Add(this);
            result.Add(this.GetHUD());
            result.Add(this.back);

            var windows = map.tutorial.GetWindows();
            for (var i = 0; i < windows.Count; ++i) {
                result.Add(windows[i]);
            }

            return result;

        }

        /// <summary>
        /// Each stage starts only after the previous one finishes: gameplay component, battle, HUD,
        /// background, front scenery, back scenery. Progress goes 0.05, then 0.1, then 0.1 to 0.7
        /// during battle loading, then 0.75, and reaches 1 just before callback runs.
        /// </summary>
        public void OnLoadBegin(Action callback) {

            // The new instance is not stored; every later step reaches it through Battle.current.
            // Its victory, defeat and quit handlers are this window's methods.
            new Battle(OnVictory, OnDefeat, OnQuit, null, this.map, this.gameplay, this.renderEngine, battleMode, this.result, this.matchingParameters);

            // The background window is created before loading starts because loadBack parents the
            // back scenery into its container.
            this.back = this.FlowGameplayBackground();

            Action load = delegate () {

                this.onProgress(0.05f);

                this.gameplay.OnLoadBegin(null, delegate () {
                    
                    this.onProgress(0.1f);
                    
                    // Times only the battle's own load, and the log reports it in seconds.
                    var watch = Stopwatch.StartNew();
                    Battle.current.OnLoadBegin(this.historyItem, delegate () {

                        UnityEngine.Debug.Log(string.Format("{0} loaded battle in {1} seconds", this, watch.ElapsedMilliseconds / 1000f));
                        
                        this.onProgress(0.7f);

                        // The HUD window is created only after the battle has loaded.
                        this.hud = this.FlowHUD();

                        this.hud.OnLoadBegin(delegate () {
                            this.onProgress(0.75f);

                            this.back.OnLoadBegin(delegate () {

                                Action<Action> loadFront = delegate (Action innerCallback) {

                                    // The front scenery is parented to this window's layout root
                                    // and, when the battle has an environment, handed to its
                                    // visualizers.
                                    WindowSystemResources.LoadRefCounter(this, map.preferences.frontObject, delegate (MapMisc resourceFront) {

                                        var _frontObject = resourceFront.Spawn();
                                        _frontObject.SetParent(this.GetCurrentLayout().GetLayoutInstance().root.transform);
                                        _frontObject.SetTransformAs(resourceFront);

                                        if (Battle.current.environment != null) {

                                            Battle.current.environment.InitVisualizers(_frontObject.toad);

                                        }

                                        this.frontObject = _frontObject;

                                        // The resource reference is released right after spawning;
                                        // the spawned object stays in frontObject until UnloadPre
                                        // recycles it.
                                        WindowSystemResources.Unload(this, map.preferences.frontObject);

                                        innerCallback();

                                    }, delegate () {

                                        // A failed load only logs a warning; loading continues
                                        // with frontObject left null.
                                        UnityEngine.Debug.LogWarning("Failed to load FrontObject");

                                        innerCallback();

                                    });

                                };

                                Action<Action> loadBack = delegate (Action innerCallback) {

                                    WindowSystemResources.LoadRefCounter(this, map.preferences.backObject, delegate (MapMisc resourceBack) {

                                        var backObject = resourceBack.Spawn();
                                        // Back scenery goes into the background window's Tag1
                                        // container rather than this layout.
                                        backObject.SetParent(this.back.GetLayoutContainer(LayoutTag.Tag1));
                                        backObject.SetTransformAs(resourceBack);

                                        this.backObject = backObject;

                                        WindowSystemResources.Unload(this, map.preferences.backObject);

                                        innerCallback();

                                    }, delegate () {

                                        UnityEngine.Debug.LogWarning("Failed to load BackObject");

                                        innerCallback();

                                    });

                                };

                                // Front scenery loads before back scenery. Progress reaches 1, and
                                // the caller's callback runs, only after both have loaded or
                                // failed.
                                loadFront(delegate () {

                                    loadBack(delegate() {

                                        this.onProgress(1f);

                                        if (callback != null) callback();

                                    });

                                });

                            });

                        });

                    }, delegate (float value) {

                        // Maps battle progress from 0..1 into 0.1..0.7, so a battle half loaded
                        // reports 0.1 + 0.6 * 0.5 = 0.4.
                        this.onProgress(Mathf.Lerp(0.1f, 0.7f, value));

                    });

                });

            };

            // When the map has a valid start movie, load is handed to the fullscreen video screen
            // instead of running here, and the movie can be skipped by a press.
            if (map.preferences.movieOnStart != null && map.preferences.movieOnStart.IsValid()) {

                WindowSystem.Show<FullscreenVideoScreen>((w) => {

                    w.OnParametersPass(new Parameters() { skipOnPress = true, resource = map.preferences.movieOnStart.movie }, load);

                });

            } else {

                load();

            }


        }

        /// <summary>
        /// Finishes loading in a fixed order: HUD, background, gameplay component, then the battle.
        /// The editor HUD comes last and only in editor mode.
        /// </summary>
        public void OnLoadEnd() {

            this.hud.OnLoadEnd();
            this.back.OnLoadEnd();
            this.gameplay.OnLoadEnd();

            Battle.current.OnLoadEnd();

            if (Battle.current.HasMode(Battle.Mode.Editor)) {

                this.editor = this.FlowEditorHUD();

            }

        }

        /// <summary>
        /// Victory and defeat both go to OnEndGame, which reads the current battle's results.
        /// </summary>
        public void OnVictory() {

            this.OnEndGame(Battle.current.results);

        }

        public void OnDefeat() {

            this.OnEndGame(Battle.current.results);
        }

        /// <summary>
        /// Campaign ending. OnQuit supplies unload and unloadPost, and onPlayerScreen passes back
        /// the result window so unloadPost can close it.
        /// </summary>
        public void EndCampaign(System.Action<WindowBase> onPlayerScreen, System.Action<System.Action> unload, System.Action unloadPost) {

            var results = Battle.current.results;
            // Both flags are read before any unload or SetInactive call, so the delayed callbacks
            // use the values for the map just played.
            var aTestMission = FirstStartManager.GetFirstMaps().Contains(CampaignManager.GetMapInfo().mapId);
            var alreadyCompleted = CampaignManager.IsCompleted(CampaignManager.GetMapGroupInfo(), CampaignManager.GetMapInfo(), AIComplexity.Any);

            // A victory on a map that belongs to a map group skips every result screen and starts
            // the next map right after unloading.
            if (results.localStatus == Battle.Results.LocalStatus.Victory && this.map.campaign.mapGroup != null) {

                // Inactive handling is suppressed while unloading and released before the next
                // step; the same pair wraps every unload in this method.
                CampaignManager.SuppressInactive(true);
                unload(delegate () {

                    unloadPost();

                    CampaignManager.SuppressInactive(false);
                    CampaignManager.StartNextMap(this.map);

                });

            } else {
                // Builds the result screen flow; it runs only when the matching parameters' defeat
                // or victory handler triggers it below.
                Action callbackFinishScreenInner = delegate () {

                    // All result screens share this continue path: unload under the loader, mark
                    // the campaign inactive, then quit to menu. It then opens the campaign grid on
                    // tvOS, the main menu default for test variant A on an uncompleted first map,
                    // or else the campaign screen.
                    Action onContinue = delegate () {

                        WindowSystem.ShowAsyncLoader(delegate () {

                            CampaignManager.SuppressInactive(true);
                            unload(delegate () {

                                unloadPost();

                                CampaignManager.SuppressInactive(false);

                                // Read before SetInactive and passed to the campaign screen when
                                // it opens.
                                var mapGroupInfo = CampaignManager.GetMapGroupInfo();
                                CampaignManager.SetInactive(() => {

                                    this.QuitToMenu(false, MultiplayerCustomTab.ClientType.None, delegate () {

                                        Debug.Log("Quit to menu");

                                        if (WindowSystem.GetCurrentRuntimePlatform() == RuntimePlatform.tvOS) {
                                            WindowSystem.Show<UI.TvOS.Single.CampaignGrid.CampaignGridScreen>();
                                        } else if (SocialUtils.GetActive().GetLocalProfile().testVariant == BRINOLIO.User.TestVariant.A && aTestMission == true && alreadyCompleted == false) {
                                            WindowSystem.FindOpened<UI.Mobile.MainMenu.MainMenuScreen>().MoveToDefault();
                                        } else {
                                            WindowSystem.Show<UI.Mobile.Campaign.Campaign.CampaignScreen>((x) => x.OnParametersPass(mapGroupInfo, null)).ShowAfterAnimation();
                                        }

                                        WindowSystem.HideAsyncLoader();

                                    });
                                }, true);


                            });

                        });
                    };

                    if (results.localStatus == Battle.Results.LocalStatus.Victory) {

                        // For test variant A on an uncompleted first map, the profile is refreshed
                        // from the server and the multiplayer end match screen replaces the
                        // victory screen. A profile error shows the login error, which restarts
                        // the game.
                        if (SocialUtils.GetActive().GetLocalProfile().testVariant == BRINOLIO.User.TestVariant.A && aTestMission == true && alreadyCompleted == false) {

                            NetworkManager.GetProfile(delegate (ResponseData<ProfileResponseTO> profileResponse) {


                                Debug.Log("~~~~~~ Profile Got, Error: " + profileResponse.WithError());

                                if (profileResponse.WithError() == true) {
                                    UI.Social.Login.LoginScreen.ShowErrorByResponse(profileResponse.error, () => { GameManager.Restart(); });
                                } else {

                                    SocialUtils.GetActive().SetLocalProfile(profileResponse.data);

                                    // The shown drop copies id, client id and ready flag from
                                    // chest slot 1 of the refreshed profile. The history item is
                                    // built from the battle results.
                                    var slotChestLocal = SocialUtils.GetActive().GetLocalProfile().chests.GetSlotChest(1);
                                    this.resultBattleDrop = new Battle.BattleDropTO();
                                    this.resultBattleDrop.slotChest = new ChestsTO.BaseTO();
                                    this.resultBattleDrop.slotChest.id = slotChestLocal.id;
                                    this.resultBattleDrop.slotChest.clientId = slotChestLocal.clientId;
                                    this.resultBattleDrop.slotChest.ready = slotChestLocal.ready;

                                    this.resultHistoryItem = new HistoryListTO.HistoryItem(Battle.current.results);

                                    var playerScreen = WindowSystem.Show<UI.Mobile.Multiplayer.EndMatch.EndMatchScreen>((x) => {
                                        x.OnParametersPass(Battle.current.results, this.resultBattleDrop, this.resultHistoryItem, onContinue);
                                    });

                                    onPlayerScreen(playerScreen);
                                }
                            });

                        } else {

                            var playerScreen = WindowSystem.Show<UI.Mobile.Campaign.Victory.VictoryScreen>((x) => {
                                x.OnParametersPass(onContinue);
                            });

                            onPlayerScreen(playerScreen);
                        }
                    } else {

                        // The defeat screen gets two actions: retry, which unloads and restarts
                        // the current map under the loader, and continue, the shared path above.
                        var playerScreen = WindowSystem.Show<DefeatScreen>(delegate (DefeatScreen x) {

                            x.OnParametersPass(delegate () {

                                WindowSystem.ShowAsyncLoader(delegate () {

                                    CampaignManager.SuppressInactive(true);
                                    unload(delegate () {

                                        unloadPost();

                                        CampaignManager.SuppressInactive(false);
                                        CampaignManager.StartMap();

                                        WindowSystem.HideAsyncLoader();

                                    });

                                });

                            }, onContinue);
                        });
                        onPlayerScreen(playerScreen);
                    }
                };

                // The result screens appear only through these handlers, after disconnecting. On
                // defeat, onDefeat runs and then the screens show. On victory, onVictory receives
                // the screen flow as a continuation and decides when to run it.
                if (this.matchingParameters.onDefeat != null && results.localStatus == Battle.Results.LocalStatus.Defeat) {

                    MultiplayerManager.Disconnect(delegate () {

                        this.matchingParameters.onDefeat();
                        callbackFinishScreenInner();

                    });

                } else if (this.matchingParameters.onVictory != null && results.localStatus == Battle.Results.LocalStatus.Victory) {

                    MultiplayerManager.Disconnect(delegate () {

                        this.matchingParameters.onVictory(callbackFinishScreenInner);

                    });

                }
            }
        }

        /// <summary>
        /// Multiplayer ending. The result screen is built as showStatesResult and shown here only
        /// if the history item is already known; otherwise OnEndGame shows it when the history
        /// arrives.
        /// </summary>
        public void EndMultiplayer(System.Action<WindowBase> onPlayerScreen, System.Action<System.Action> unload, System.Action unloadPost, bool forced) {

            showStatesResult = delegate () {
                WindowBase playerScreen = null;

                // playerScreen takes Show's return value; the continue callback reads it later,
                // once the player has picked an action.
                playerScreen = WindowSystem.Show<UI.Mobile.Multiplayer.EndMatch.EndMatchScreen>(delegate (UI.Mobile.Multiplayer.EndMatch.EndMatchScreen x) {
                    x.OnParametersPass(Battle.current.results, this.resultBattleDrop, this.resultHistoryItem, delegate () {

                        // Every choice unloads under the loader, runs unloadPost and disconnects,
                        // then acts on the result the end match screen recorded.
                        WindowSystem.ShowAsyncLoader(delegate () {

                            unload(delegate () {

                                unloadPost();

                                Debug.Log("~~~~ GameplayScreen.showStatesResult");

                                MultiplayerManager.Disconnect(() => {

                                    Debug.Log("~~~~ GameplayScreen.Disconnect");

                                    var result = playerScreen.GetWindow<UI.Mobile.Multiplayer.EndMatch.EndMatchScreen>().result;

                                    switch (result) {

                                        case UI.Mobile.Multiplayer.EndMatch.EndMatchScreen.Result.Continue: {

                                                // Continue quits to menu with showWarSpirits true
                                                // and no custom client type.
                                                this.QuitToMenu(true, MultiplayerCustomTab.ClientType.None, delegate () {

                                                    WindowSystem.HideAsyncLoader();

                                                });
                                            }
                                            break;

                                        case UI.Mobile.Multiplayer.EndMatch.EndMatchScreen.Result.Rematch: {

                                                // For a custom game with a previous room, the menu
                                                // opens with that room's client type, and the break
                                                // skips the plain quit below. Otherwise control
                                                // falls through to the plain quit.
                                                if (this.resultHistoryItem.battleType == 2) { //custom game

                                                    var room = CustomGameManager.GetPreviousRoom();
                                                    if (room != null) {

                                                        this.QuitToMenu(true, room.localClientType, delegate () {

                                                            WindowSystem.HideAsyncLoader();

                                                        });

                                                        break;
                                                    }
                                                }

                                                this.QuitToMenu(true, MultiplayerCustomTab.ClientType.None, delegate () {

                                                    WindowSystem.HideAsyncLoader();

                                                });

                                            }
                                            break;

                                        case UI.Mobile.Multiplayer.EndMatch.EndMatchScreen.Result.Replay: {
                                                // Replay keeps the player out of the menu: the
                                                // history item is marked as server stored, the
                                                // waiting screen opens with it, and the loader
                                                // hides.
                                                this.resultHistoryItem.storageType = ReplayStorageBase.StorageType.Server;


                                                WindowSystem.Show<UI.BattlePreparing.Waiting.WaitingScreen>((w) => w.OnParametersPass(this.resultHistoryItem));

                                                WindowSystem.HideAsyncLoader();
                                            }
                                            break;
                                    }
                                });

                            });

                        });
                    });
                });

                onPlayerScreen(playerScreen);

            };

            // A forced end skips the result screen. The defeat status is read before
            // disconnecting, then the battle is unloaded and hidden. The disconnect flow runs only
            // for a Disconnect status, and showStatesResult is cleared so a late history item
            // shows no screen.
            if (forced) {

                WindowSystem.ShowAsyncLoader(delegate () {
                    var playerDefeatStatus = Battle.current.players.me.defeatStatus;

                    MultiplayerManager.Disconnect(delegate () {

                        this.UnloadPre(delegate () {
                            this.UnloadPost();
                        });


                        this.Hide();

                        if (playerDefeatStatus == Battle.Results.DefeatStatus.Disconnect) {

                            this.FlowHideFunctionOnDisconnectFunction();

                        }

                        this.showStatesResult = null;

                        this.QuitToMenu(false, MultiplayerCustomTab.ClientType.None, () => { WindowSystem.HideAsyncLoader(); });

                    });

                });

            } else if (this.resultHistoryItem != null) {

                // Runs the deferred screen now and clears it so OnEndGame does not show it again.
                this.showStatesResult();

                this.showStatesResult = null;

            }
        }


        /// <summary>
        /// Tears the HUD down at once and plays the end sound. onComplete then picks the campaign
        /// or multiplayer flow, after the end movie if the local player won and the map has a valid
        /// one.
        /// </summary>
        public void OnQuit(bool forced) {

            UnityEngine.Debug.Log(string.Format("~~~~ GameplayScreen.OnQuit({0})", forced));

            var results = Battle.current.results;

            this.hud.OnUnload();
            this.hud.Hide();
            this.hud = null;

            // The closures below share this: the flow method stores its result window here through
            // onPlayerScreen, and unloadPost hides, removes and clears it.
            WindowBase playerScreen = null;

            AudioManager.Play(this.map.audio.battleEnd);

            Action onComplete = delegate () {

                // Closes the battle and scenery, then hides this window; callback runs only once
                // hiding finishes, and an error is logged if Hide returns false.
                Action<Action> unload = delegate (Action callback) {

                    this.UnloadPre(delegate () {

                        this.UnloadPost();

                        if (this.Hide(delegate () {

                            if (callback != null) callback();

                        }) == false) {

                            UnityEngine.Debug.LogError("Failed to unload battle!");

                        }

                    });

                };

                Action unloadPost = delegate () {

                    if (playerScreen != null) {

                        playerScreen.Hide();

                        WindowSystem.RemoveFunction(playerScreen);

                        playerScreen = null;

                    }

                };

                if (CampaignManager.IsActive()) {
                    this.EndCampaign(delegate (WindowBase p) {
                        playerScreen = p;
                    }, unload, unloadPost);
                } else {

                    this.EndMultiplayer(delegate (WindowBase p) {

                        playerScreen = p;

                    }, unload, unloadPost, forced);
                }
            };

            // Unlike the start movie, the end movie cannot be skipped by a press.
            if (results.localStatus == Battle.Results.LocalStatus.Victory && this.map.preferences.movieOnEnd != null && this.map.preferences.movieOnEnd.IsValid()) {

                WindowSystem.Show<FullscreenVideoScreen>((w) => {

                    w.OnParametersPass(new Parameters() { skipOnPress = false, resource = this.map.preferences.movieOnEnd.movie }, onComplete);

                });

            } else {

                onComplete();

            }

        }

        /// <summary>
        /// Tears down the HUD and background, marks the local profile online, and refreshes it from
        /// the server. Only on success does it clean up the game, show the tvOS default or the main
        /// menu, clean up multiplayer, and run callback. On error the login error screen restarts
        /// the game and callback is never called.
        /// </summary>
        public void QuitToMenu(bool showWarSpirits = false, MultiplayerCustomTab.ClientType clientType = MultiplayerCustomTab.ClientType.None, System.Action callback = null) {

            if (this.hud != null) {
                this.hud.OnUnload();
                this.hud.Hide();
                this.hud = null;
            }

            // The background is hidden but its reference is kept, unlike the HUD.
            if (this.back != null) {
                this.back.Hide();
            }

            var profile = SocialUtils.GetActive().GetLocalProfileForEdit();
            profile.SetState(UnityEngine.SocialPlatforms.UserState.Online);

            Action onProfileResponse = delegate () {

                GameManager.CleanUp(delegate () {

                    if (WindowSystem.GetCurrentRuntimePlatform() == RuntimePlatform.tvOS) {
                        WindowSystem.ShowDefault();
                    } else {
                        WindowSystem.Show<UI.Mobile.MainMenu.MainMenuScreen>();
                    }

                    MultiplayerManager.CleanUp();

                    if (callback != null) callback();

                });

            };


            Debug.Log("~~~~~~ QuitToMenu");
            NetworkManager.GetProfile((profileResponse) => {

                Debug.Log("~~~~~~ Profile Got, Error: " + profileResponse.WithError());

                if (profileResponse.WithError() == true) {
                    UI.Social.Login.LoginScreen.ShowErrorByResponse(profileResponse.error, () => { GameManager.Restart(); });
                } else {

                    SocialUtils.GetActive().SetLocalProfile(profileResponse.data);

                    onProfileResponse();

                }
            });
        }

        /// <summary>
        /// Does nothing without a current battle or in editor mode. The end-of-game call returns
        /// the battle drop and the history item through separate callbacks, and the history
        /// callback completes the ending.
        /// </summary>
        private void OnEndGame(Battle.Results results) {

            if (Battle.current == null || Battle.current.HasMode(Battle.Mode.Editor) == true) return;

            MultiplayerManager.EndGame(Battle.current.results, (Battle.BattleDropTO battleDrop) => {

                this.resultBattleDrop = battleDrop;

            }, (HistoryListTO.HistoryItem historyItem) => {
                Debug.Log(string.Format("~~historyItem is {0}", historyItem != null ? "not null" : "null"));

                SaveLocalGameReplay(historyItem);

                // Winners are matched by color. If the history lists one winner whose color value
                // equals a local player's info.color, that player gets stats.winner set; the flags
                // of all other players stay unchanged.
                var winnerColors = historyItem.players.Where(x => x.win == true).Select(x => (Database.RaceInfo.PlayerColor)x.playerInfo.color);
                var winResult = Battle.current.players.players.Where(x => winnerColors.Contains(x.info.color) == true).ToList();
                foreach (var winner in winResult) {
                    winner.stats.winner = true;
                }

                // Stored before showStatesResult runs because the deferred screen reads it.
                this.resultHistoryItem = historyItem;

                // Uploads the battle's current screenshot as the preview for this match id.
                NetworkManager.SetGamePreview(resultHistoryItem.matchId, Battle.current.screenshots.GetScreenshot());

                // Shows the multiplayer result screen if EndMultiplayer ran before the history
                // arrived.
                if (this.showStatesResult != null) {

                    this.showStatesResult();

                    this.showStatesResult = null;

                }

                TasksManager.OnGameEnd(historyItem);

                // The battle quits only after the results have been recorded.
                Battle.current.Quit(false, true);

            });
        }

        private void SaveLocalGameReplay(HistoryListTO.HistoryItem historyItem) {
        }

        /// <summary>
        /// Called from OnQuit's unload and from the forced multiplayer end. callback runs only
        /// after the battle has closed and the scenery has been cleared.
        /// </summary>
        public void UnloadPre(System.Action callback) {

            // Each scenery object is recycled only if it exists. A failed front or back load
            // leaves that field null at this point.
            GameManager.CloseBattle(delegate () {

                if (this.frontObject != null) this.frontObject.Recycle();
                if (this.backObject != null) this.backObject.Recycle();

                // Clearing the fields stops a second call from recycling the same objects again.
                this.frontObject = null;
                this.backObject = null;

                callback();

            });

        }

        public void UnloadPost() {

        }

        public Transform GetSceneLight() {

            return this.sceneLight;

        }

        public HUDScreen GetHUD() {

            return this.hud;

        }

        /// <summary>
        /// Reads the image from the background window, which exists only once OnLoadBegin has
        /// created it.
        /// </summary>
        public ImageComponent GetBackground() {

            return this.back.GetImageComponent();

        }

        /// <summary>
        /// Keeps the render engine and all cameras in step each frame. Returns early until both
        /// background and HUD exist; Unity's null comparison also returns early once this component
        /// is destroyed.
        /// </summary>
        public void LateUpdate() {
            if (this == null) return;
            if (this.back == null) return;
            if (this.hud == null) return;

            // Pins the window to the world origin, then uses its local z as the render engine
            // depth.
            this.transform.position = Vector3.zero;
            this.renderEngine.depth = this.transform.localPosition.z;
            
            var layoutInstance = this.GetCurrentLayout().GetLayoutInstance();
            var referenceResolution = layoutInstance.canvasScaler.referenceResolution;
            this.renderEngine.SetUISize(referenceResolution.x, referenceResolution.y);
            // The render engine's camera becomes the work camera for this window and its canvas.
            // The HUD camera and every inner camera copy its orthographic size and clip planes, so
            // all layers frame the same area.
            this.workCamera = this.renderEngine.camera;
            layoutInstance.canvas.worldCamera = this.workCamera;
            this.hud.workCamera.orthographicSize = this.workCamera.orthographicSize;
            this.hud.workCamera.farClipPlane = this.workCamera.farClipPlane;
            this.hud.workCamera.nearClipPlane = this.workCamera.nearClipPlane;
            for (var i = 0; i < this.innerCamerasBack.Length; ++i) {

                var c = this.innerCamerasBack[i];
                c.orthographicSize = this.workCamera.orthographicSize;
                c.farClipPlane = this.workCamera.farClipPlane;
                c.nearClipPlane = this.workCamera.nearClipPlane;
                
            }
            for (var i = 0; i < this.innerCamerasFront.Length; ++i) {

                var c = this.innerCamerasFront[i];
                c.orthographicSize = this.workCamera.orthographicSize;
                c.farClipPlane = this.workCamera.farClipPlane;
                c.nearClipPlane = this.workCamera.nearClipPlane;

            }

            if (this.renderEngine != null) {

                // Applies the gameplay scale uniformly to this window, the background and the
                // render engine; a scale of 0.8 gives both transforms a local scale of (0.8, 0.8,
                // 0.8).
                var scaleFactor = this.gameplay.GetGameplayScale();

                this.transform.localScale = Vector3.one * scaleFactor;
                this.back.transform.localScale = Vector3.one * scaleFactor;

                this.renderEngine.SetScaleFactor(scaleFactor);
                
            }

        }

    }

}
