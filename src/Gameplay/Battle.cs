/*
 * Runs one battle session: it owns the match settings, mode bits, status and tick counter, and it
 * drives a fixed list of modules that hold the actual gameplay logic. The constructor fills in
 * defaults for matching data, registers the modules in a set order and publishes the instance
 * through the static current property. Loading then goes through OnLoadBegin (asynchronous, module
 * by module, reporting progress) and OnLoadEnd (which picks the start time and enters
 * WaitingForGameStart). Each frame UpdateTick switches to Started once the start time is reached,
 * rolls back to the oldest tick the network reports and re-advances every module tick by tick,
 * then runs the per-frame Update. Disconnects and focus loss go through a reconnect path that
 * either replays from the saved start state or resumes from the tick where focus was lost, and
 * Quit or Destroy end the session and unload the modules one after another.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using ME;
using BRINOLIO.Extensions;
using UnityEngine.SocialPlatforms;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.BattlePreparing.Waiting;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Analytics;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.ServerApi;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Environment;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Modules.Network;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;

namespace BRINOLIO.Gameplay
{
    public class Battle
    {
        /// <summary>
        /// Lifecycle of the battle; UpdateTick advances simulation ticks only in Started, and
        /// Pause/Resume swap in and out of Paused.
        /// </summary>
        public enum Status : byte
        {
            Stopped,
            WaitingForGameStart,
            Started,
            Paused,
            Sync
        }

        /// <summary>
        /// Bit flags that can be combined; HasMode is true when any of the given bits is set, so
        /// HasMode(Replay | Editor) matches either one.
        /// </summary>
        public enum Mode : byte
        {
            Default = 0,
            Editor = 1 << 0,
            Replay = 1 << 1,
            NoHUD = 1 << 2,
            MapPreferences = 1 << 3,
            Spectator = 1 << 4,
            Random = 1 << 5,
            Draw = 1 << 6
        }

        /// <summary>
        /// One-shot hook: OnBattleStarted invokes it once and then sets it to null, so each
        /// subscriber has to register again for the next battle.
        /// </summary>
        public static Action onStarted;

        [Serializable]
        public class Results
        {
            public enum DefeatStatus : byte
            {
                None,
                Lose,
                Surrender,
                Disconnect
            }

            public enum LocalStatus : byte
            {
                None,
                Victory,
                Defeat
            }

            public LocalStatus localStatus;
            public DefeatStatus defeatStatus;
            public List<PlayerStatistic> matchStatistic = new List<PlayerStatistic>();
            public long startBattleTime;
            public long endBattleTime;

            public Results()
            {
            }

            /// <summary>
            /// Rebuilds results from a server history entry, with victory or defeat taken from the
            /// local player's win flag and one statistic per listed player.
            /// </summary>
            public Results(ServerApi.HistoryListTO.HistoryItem historyItem)
            {
                var me = ServerApi.HistoryListUtils.GetMe(historyItem);

                localStatus = me.win ? LocalStatus.Victory : LocalStatus.Defeat;

                matchStatistic = new List<PlayerStatistic>();

                for (int a = 0; a < historyItem.players.Length; a++)
                    matchStatistic.Add(new PlayerStatistic(historyItem.players[a]));
                
                startBattleTime = historyItem.startBattleTime;
                endBattleTime = historyItem.endBattleTime;
            }

            /// <summary>
            /// Duration is simply end minus start; while endBattleTime is still 0 (it is cleared
            /// when the battle starts) this value is negative.
            /// </summary>
            public long GetTime()
            {
                return endBattleTime - startBattleTime;
            }

            public void Reset()
            {
                foreach (PlayerStatistic playerStatisticse in matchStatistic)
                    playerStatisticse.Reset();
            }
        }

        public class BattleDropTO : ModelTO
        {
            public ServerApi.ChestsTO.BaseTO slotChest;
            public int winChestDelta;

            /// <summary>
            /// A chest id of 0 marks a drop that fills no slot.
            /// </summary>
            public bool IsNoSlot()
            {
                return slotChest.id == 0;
            }
        }

        public Battle.Results results;
        private static Battle _current;
        private Battle.Mode mode;
        /// <summary>
        /// Global pointer to the active battle; the constructor sets it, UpdateTick sets it again
        /// every started frame, and Clear sets it to null after unloading.
        /// </summary>
        public static Battle current
        {
            get
            {
                return Battle._current;
            }
            set
            {
                Battle._current = value;
            }
        }

        [NonSerialized] public EffectsModule effects;
        [NonSerialized] public ZonesModule zones;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Gameplay.Module gameplay;
        [NonSerialized] public PlayersModule players;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Units.Module units;
        [NonSerialized] public MoraleModule morale;
        [NonSerialized] public TimeModule time;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.AI.Module ai;
        public TowersModule towers;
        public RandomModule random;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Routes.Module routes;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Input.Module input;
        [NonSerialized] public ShadowsModule shadows;
        [NonSerialized] public DeathsModule deaths;
        [NonSerialized] public SkillsModule skills;
        [NonSerialized] public EditorModule editor;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Network.Module network;
        [NonSerialized] public ScreenshotsModule screenshots;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Mods.Module gameMod;
        [NonSerialized] public EventDelegateModule eventDelegate;
        [NonSerialized] public global::BRINOLIO.Gameplay.Modules.Environment.Module environment;
        [NonSerialized] public VisualEffectsModule visualEffects;
        [NonSerialized] public MultiscreenModule multiscreen;

        private Action onVictory;
        private Action onDefeat;
        private Action<bool> onQuit;
        private Action onReplayComplete;
        private GameplayComponent root;
        private FSREngineRenderer renderEngine;

        public readonly List<IModule> modules = new List<IModule>();
        /// <summary>
        /// One scale per module group, sized by the number of ModuleGroup values and indexed by the
        /// group's byte value, so that indexing relies on groups being numbered from zero without
        /// gaps.
        /// </summary>
        public readonly float[] timeScales = new float[Enum.GetValues(typeof(ModuleBase.ModuleGroup)).Length];
        public MultiplayerManager.Matching.Result matchingResult;

        public MultiplayerManager.Matching.Parameters matchingParameters;
        /// <summary>
        /// Tick at which the window lost focus in multiplayer, or -1 when no focus loss is pending;
        /// it also decides whether RestoreSession resumes from that tick or restarts from tick 0.
        /// </summary>
        public long lastTickAfterFocusLost { get; private set; } = -1;
        public long lastUpdateTime;
        public long gameStartTime;

        /// <summary>
        /// True once the time-sync client reports a ping response delay of 4000 or more.
        /// </summary>
        public bool slowPing { get { return BaseManager<NetworkManager>.instance.timeSyncClient.GetPingResponseDelay() >= 4000; } }
        public bool noInternet { get { return Application.internetReachability == NetworkReachability.NotReachable; } }
        /// <summary>
        /// Editor battles are never offline; otherwise a multiplayer battle that has not quit
        /// counts as offline while reconnecting, without internet, or with a recorded focus-loss
        /// tick. While it is true, UpdateTick shows the connection indicator and advances no ticks.
        /// </summary>
        public bool isOffline { get { return HasMode(Mode.Editor) ? false : parameters.common.isMultiplayer && !isQuitCalled && (isReconnecting || (noInternet || lastTickAfterFocusLost >= 0)); } }
        public bool isQuitCalled { get; private set; }
        public bool isReconnecting { get; private set; }

        public Status status { get; private set; }

        public MapBaseInfo map { get; private set; }
        public BattleParametersInfo parameters { get; private set; }

        /// <summary>
        /// Current simulation tick; during UpdateTick it walks from the oldest rolled-back tick up
        /// to the network's max tick.
        /// </summary>
        private long tick;

        private BattleFlags currentFlags;

        /// <summary>
        /// Set true while UpdateTick is re-running ticks and false before the per-frame Update
        /// pass, so modules can tell simulation steps from frame updates.
        /// </summary>
        public bool advanceTick;

        public BattleState currentState { get; private set; }
        public BattleState tempState { get; private set; }
        /// <summary>
        /// Snapshot taken at the end of OnLoadEnd; RestoreSession copies it back when the session
        /// has to be resynced from tick 0.
        /// </summary>
        public BattleState startGameState { get; private set; }

        /// <summary>
        /// Highest tick reached so far; it only grows (see RecalcMaxTick) and isRestoring compares
        /// the current tick against it.
        /// </summary>
        public long maxTick { get; private set; }

        private float timeScale = 1f;
        /// <summary>
        /// Carries the fractional milliseconds between frames while paused, so that only whole
        /// milliseconds are added to gameStartTime.
        /// </summary>
        private float pauseTime = 0f;
        /// <summary>
        /// Status saved by Pause and restored by Resume.
        /// </summary>
        private Status oldStatus;

        ~Battle()
        {
            Debug.LogWarning("~Battle()");
        }

        /// <summary>
        /// Matching data may be null: null parameters become emulator-only settings, and a null
        /// result is filled with default players built from the map's player list, which makes the
        /// battle single-player.
        /// </summary>
        public Battle(Action onVictory, Action onDefeat, Action<bool> onQuit, Action onReplayComplete, MapBaseInfo map, GameplayComponent root, FSREngineRenderer renderEngine, Mode mode, MultiplayerManager.Matching.Result matchingResult, MultiplayerManager.Matching.Parameters matchingParameters, BattleParametersInfo parameters = null)
        {
            ME.WeakReferenceInfo.Register(this);

            // Published before the modules are built, so module constructors that read
            // Battle.current already see this instance.
            Battle.current = this;
            
            this.onQuit = onQuit;
            this.onReplayComplete = onReplayComplete;
            this.mode = mode;
            this.map = map;
            this.root = root;
            this.renderEngine = renderEngine;

            // Starts every battle at scale 1, whatever scale the previous battle left on the
            // shared root component.
            this.root.gameplayScale = 1f;
            
            this.status = Status.Stopped;
            
            if (matchingParameters == null)
            {
                matchingParameters = new MultiplayerManager.Matching.Parameters();
                matchingParameters.emulator = UsersManager.context.inEmulator;
            }
            
            // A missing parameter set falls back to the database default, and isMultiplayer is
            // then overwritten from the emulator flag, so any value supplied for it is replaced.
            this.parameters = parameters != null ? parameters : DatabaseManager.GetSource<BattleParametersInfo>(db => db.battleParametersDefault);
            this.parameters.common.isMultiplayer = !matchingParameters.emulator;
            // Multiplayer battles start with no flags; single-player battles take the map's flags
            // for the chosen AI complexity, and spectators also see all clouds and get no percent
            // chooser.
            BattleFlags flags = this.parameters.common.isMultiplayer ? 0 : this.map.preferences.GetBattleFlags(matchingParameters.GetAIComplexity());
            if (HasMode(Mode.Spectator))
            {
                flags |= BattleFlags.ShowAllClouds;
                flags |= BattleFlags.NoPercentChooser;
            }
            ApplyFlags(flags);


            this.results = new Results();
            this.results.Reset();

            this.currentState = new BattleState();
            this.tempState = new BattleState();
            ME.WeakReferenceInfo.Register(this.currentState);
            ME.WeakReferenceInfo.Register(this.tempState);

            this.gameStartTime = 0;
            this.tick = 0;
            
            for (int i = 0; i < timeScales.Length; ++i)
            {
                timeScales[i] = 1f;
            }

            if (matchingResult == null)
            {
                var bots = this.map.players.GetList();

                matchingResult = new MultiplayerManager.Matching.Result();
                matchingResult.groups = new List<PlayersGroup>();
                matchingResult.connectedPlayers = new MultiplayerManager.Matching.Result.PlayerConnectionInfo[bots.Count];
                matchingResult.connectedPlayers = MultiplayerManager.FillByDefault(matchingParameters, bots, matchingResult.connectedPlayers);
            }
            
            this.parameters.common.mode = matchingResult.mode;
            this.parameters.common.winMode = matchingResult.winMode;
            // Resets the tunable multipliers to their defaults, since the parameter object may be
            // a shared database source that a previous battle changed.
            this.parameters.units.speed = this.parameters.units.defaultSpeed;
            this.parameters.buildings.productionSpeedMultiplier = this.parameters.buildings.defaultProductionSpeedMultiplier;
            this.parameters.buildings.productionLimitMultiplier = this.parameters.buildings.defaultProductionLimitMultiplier;
            this.parameters.morale.pointsIncreaseMultiplier = this.parameters.morale.defaultPointsIncreaseMultiplier;
            this.parameters.morale.pointsDecreaseMultiplier = this.parameters.morale.defaultPointsDecreaseMultiplier;

            this.onVictory += onVictory;
            this.onDefeat += onDefeat;

            // Finds the local player by server user id; if they are neither a connected player nor
            // a spectator, the first connected player becomes "me", while a spectator is passed on
            // with me left null.
            var me = matchingResult.connectedPlayers.FirstOrDefault(info => info.user.id == SocialUtils.GetActive().GetLocalProfile(0).serverUserId);

            var users = matchingResult.connectedPlayers;
            var spectator = matchingResult.spectators == null ? null : matchingResult.spectators.FirstOrDefault(x => x.id == SocialUtils.GetActive().GetLocalProfile(0).serverUserId);

            if (me != null)
            {

            }
            else if (spectator != null)
            {

            }
            else
            {
                me = matchingResult.connectedPlayers[0];
            }

            this.matchingResult = matchingResult;
            this.matchingParameters = matchingParameters;

            // Module order is significant: UpdateTick, pause, load and unload all walk this list
            // in insertion order, and GetModuleIndex and GetModule(int) expose these positions.
            ArenaManager.OnBattleCreate(this);
            modules.Add(morale = new MoraleModule(this, root));
            modules.Add(players = new PlayersModule(this, root, users, spectator, me));
            modules.Add(gameplay = new global::BRINOLIO.Gameplay.Modules.Gameplay.Module(this, root));
            modules.Add(units = new global::BRINOLIO.Gameplay.Modules.Units.Module(this, root));
            modules.Add(skills = new SkillsModule(this, root));
            modules.Add(network = new global::BRINOLIO.Gameplay.Modules.Network.Module(this, root));
            modules.Add(effects = new EffectsModule(this, root));
            modules.Add(time = new TimeModule(this, root));
            modules.Add(ai = new global::BRINOLIO.Gameplay.Modules.AI.Module(this, root));
            // Towers is the only module created here that is marked serializable, with alpha 1.
            modules.Add(towers = new TowersModule(this, root).SetAlpha(1f).SetSerializable(true));
            modules.Add(routes = new global::BRINOLIO.Gameplay.Modules.Routes.Module(this, root));
            modules.Add(shadows = new ShadowsModule(this, root));
            modules.Add(deaths = new DeathsModule(this, root));
            modules.Add(screenshots = new ScreenshotsModule(this, root));
            modules.Add(gameMod = new global::BRINOLIO.Gameplay.Modules.Mods.Module(this, root));
            modules.Add(eventDelegate = new EventDelegateModule(this, root));
            modules.Add(environment = new global::BRINOLIO.Gameplay.Modules.Environment.Module(this, this.root));
            modules.Add(visualEffects = new VisualEffectsModule(this, this.root));
            modules.Add(random = new RandomModule(this, root));
            
            // Territory zones exist only when the user setting is on, so zones stays null
            // otherwise; the same holds for input in replays and for editor outside the editor.
            if (UsersManager.instance.settings.drawTerritories)
                modules.Add(zones = new ZonesModule(this, root));
            
            modules.Add(multiscreen = new MultiscreenModule(this, root));
            
            if (HasNoMode(Mode.Replay))
            {
                modules.Add(input = new global::BRINOLIO.Gameplay.Modules.Input.Module(this, root));
            }

            if (HasMode(Mode.Editor))
            {
                modules.Add(editor = new EditorModule(this, root));
            }
            
            // Seeds the frame clock so that the first UpdateTick measures its delta from
            // construction time instead of from zero.
            lastUpdateTime = network.GetCurrentTime();
            
            BRINOLIO.Managers.Console.ConsoleManager.RegisterBattle(this);
            TasksManager.StartSession();
        }

        public BattleFlags GetFlags()
        {
            return this.currentFlags;
        }

        /// <summary>
        /// Replaces the whole flag set, while AddFlags ORs bits in and SubtractFlags clears them;
        /// each pushes the result to the HUD through DoFlags.
        /// </summary>
        public void ApplyFlags(BattleFlags prefs)
        {
            this.currentFlags = prefs;
            this.DoFlags();
        }

        public void AddFlags(BattleFlags prefs)
        {
            this.currentFlags |= prefs;
            this.DoFlags();
        }

        public void SubtractFlags(BattleFlags prefs)
        {
            this.currentFlags &= ~prefs;
            this.DoFlags();
        }

        /// <summary>
        /// Does nothing while there is no HUD screen; OnLoadEnd calls it again so a HUD created
        /// after the constructor still receives the flags.
        /// </summary>
        public void DoFlags()
        {
            if (this.GetRoot() != null && this.GetRoot().hudScreen != null)
            {
                this.GetRoot().hudScreen.ApplyBattleFlags(this.currentFlags);
            }
        }

        /// <summary>
        /// Closes all windows and reopens the waiting screen with the active battle's matching
        /// parameters, which queues a new match with the same settings.
        /// </summary>
        public void RestartWithLastMatchingParameters()
        {
            GameManager.CloseAll(() =>
            {
                WindowSystem.ShowDefault();
                WindowSystem.Show<WaitingScreen>(Battle.current.matchingParameters);
            }, false);
        }

        /// <summary>
        /// Unloads modules one at a time: each module's OnUnload gets a continuation that starts
        /// the next one, so the order is strict even when modules finish asynchronously.
        /// </summary>
        public void Unload(Action callback, bool isEditor)
        {
            List<IModule> modules = this.modules;

            Action<int> action = null;

            action = (index) =>
            {
                Action callbackPart = () =>
                {
                    ++index;

                    // After the last module, the map is unloaded, pools and the static current are
                    // cleared, and the end event is sent before the caller's callback runs.
                    if (index >= modules.Count)
                    {
                        MapsManager.instance.UnloadMap(this.map, isEditor);

                        this.Clear();

                        WindowSystem.SendManualEvent(new BattleEndEvent());

                        callback();

                        action = null;
                    }
                    else
                    {
                        action(index);
                    }
                };

                // A module whose OnUnload throws is logged and skipped, so one failure does not
                // stop the rest of the chain or the final callback.
                try
                {
                    modules[index].OnUnload(callbackPart);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);

                    callbackPart();
                }
            };

            action(0);
        }

        /// <summary>
        /// Empties the shared list and object pools and drops the static current reference.
        /// </summary>
        private void Clear()
        {
            ListPoolBase.Destroy();
            BRINOLIO.Extensions.Pool.Clear();
            current = null;
        }

        public bool ContainsFlag(BattleFlags flag)
        {
            return currentFlags.ContainsMask(flag);
        }

        /// <summary>
        /// True only when none of the given bits are set; HasMode is its exact negation.
        /// </summary>
        public bool HasNoMode(Mode mode)
        {
            return (this.mode & mode) == 0;
        }

        public bool HasMode(Mode mode)
        {
            return !((this.mode & mode) == 0);
        }

        /// <summary>
        /// Same bit test as HasNoMode and HasMode, applied to the win-mode flags taken from the
        /// matching result.
        /// </summary>
        public bool HasNoWinMode(ModType mode)
        {
            return (this.parameters.common.winMode & mode) == 0;
        }

        public bool HasWinMode(ModType mode)
        {
            return (this.parameters.common.winMode & mode) != 0;
        }

        public GameplayComponent GetRoot()
        {
            return this.root;
        }

        public int GetModuleIndex(IModule module)
        {
            return this.modules.IndexOf(module);
        }

        public IModule GetModule(int index)
        {
            return modules[index];
        }

        /// <summary>
        /// Returns the first module of type T in list order, or the default value (null for
        /// reference types) when none is registered.
        /// </summary>
        public T GetModule<T>() where T : IModule
        {
            return this.modules.OfType<T>().FirstOrDefault();
        }

        public void GetModule<T>(out T module) where T : IModule
        {
            module = this.GetModule<T>();
        }

        public FSREngineRenderer GetRender()
        {
            return this.renderEngine;
        }

        /// <summary>
        /// Battle time is tick count times the network tick duration, e.g. tick 300 with a tick
        /// time of 0.05 gives 15.
        /// </summary>
        public float GetBattleTime()
        {
            var tickTime = this.network.GetTickTime();
            var battleTime = this.tick * tickTime;
            return battleTime;
        }

        public long GetTick()
        {
            return this.tick;
        }

        /// <summary>
        /// Setting the tick also raises maxTick when needed; setting a lower tick leaves maxTick
        /// unchanged.
        /// </summary>
        public void SetTick(long tick)
        {
            this.tick = tick;

            this.RecalcMaxTick();
        }

        private void RecalcMaxTick()
        {
            if (this.maxTick < this.tick) this.maxTick = this.tick;
        }

        /// <summary>
        /// True when the current tick does not exceed the highest tick reached, which is the case
        /// while ticks are being re-simulated after a rollback.
        /// </summary>
        public bool isRestoring
        {
            get { return this.tick <= this.maxTick; }
        }

        /// <summary>
        /// Static teardown: cancels every tween tagged with the battle in both tween instances,
        /// then unloads. The callback runs on every path, including when no battle exists or Unload
        /// throws synchronously.
        /// </summary>
        public static void Destroy(Action callback)
        {
            if (Battle.current == null)
            {
                callback();
                return;
            }
            
            global::TweenerGlobal.instance.removeTweens(Battle.current);
            global::TweenerGlobal.instance.removeGroup(Battle.current);
            global::TweenerGlobal.gameTimeInstance.removeTweens(Battle.current);
            global::TweenerGlobal.gameTimeInstance.removeGroup(Battle.current);

            try
            {
                Battle.current.Unload(() =>
                {
                    callback();
                }, Battle.current.HasMode(Battle.Mode.Editor));
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                callback();
            }
        }

        /// <summary>
        /// Loads modules in sequence, waiting for each OnLoadBegin callback before starting the
        /// next, and loads the replay history through the network module when a history item is
        /// given.
        /// </summary>
        public void OnLoadBegin(ServerApi.HistoryListTO.HistoryItem historyItem, Action callback, Action<float> onProgressChanged)
        {
            try
            {
                var modules = this.modules;
                // Progress is measured in loading frames summed over all modules, so modules
                // report a weight and not a share of time.
                var allFrames = modules.Sum(m => m.GetLoadingFrames());
                var iterationFrames = 0;

                // Example: with modules weighing 10 and 30 frames, the second one at half progress
                // gives Lerp(10, 40, 0.5) = 25, reported as 25 / 40 = 0.625.
                Action<int, IModule> onProgressModuleChanged = (int index, IModule module) =>
                {
                    var progress = module.GetLoadingProgress();
                    var frame = Mathf.Lerp(iterationFrames, iterationFrames + module.GetLoadingFrames(), progress);

                    onProgressChanged(frame / allFrames);
                };

                Action<int> action = null;

                action = (index) =>
                {
                    var module = modules[index];
                    int moduleIndex = index;

                    module.LoadingRegisterCallback(() =>
                    {
                        onProgressModuleChanged(moduleIndex, module);
                    });

                    module.OnLoadBegin(() =>
                    {
                        // Adds the finished module's weight before moving on, so the next module's
                        // progress starts from the right offset.
                        iterationFrames += module.GetLoadingFrames();

                        ++index;

                        if (index >= modules.Count)
                        {
                            if (historyItem != null)
                            {
                                network.LoadHistory(historyItem, callback);
                            }
                            else
                            {
                                callback();
                            }

                            action = null;
                        }
                        else
                        {
                            action(index);
                        }
                    });
                };

                action(0);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        /// <summary>
        /// Finishes loading and chooses how the start time is obtained: by default the matchmaking
        /// service supplies it, editor uses local time plus 500, and replay and spectator pick
        /// their own time.
        /// </summary>
        public void OnLoadEnd()
        {
            for (int index = 0; index < this.modules.Count; ++index)
                this.modules[index].OnLoadEnd();

            Action<Action<long>> businessLogic = MultiplayerManager.SetLoaded;
            
            if (HasMode(Mode.Editor))
            {
                businessLogic = (_callback) =>
                {
                    _callback(BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime() + 500);
                };
            }
            else if (HasMode(Mode.Replay))
            {
                // A replay first sets the history update period for replays and marks the network
                // as loaded with the current state.
                this.network.SetupStateHistoryUpdatePeriodForReplay();
                this.network.SetLoaded(this.currentState);

                businessLogic = (_callback) =>
                {
                    // This compares for exact equality, so the local clock is used only for a pure
                    // Replay mode; Replay combined with other bits uses server time.
                    this.gameStartTime = this.mode == Mode.Replay
                        ? BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime()
                        : BaseManager<NetworkManager>.instance.timeSyncClient.GetServerTime();

                    this.status = Status.WaitingForGameStart;

                    _callback(this.gameStartTime);
                };
            }
            else if (HasMode(Mode.Spectator))
            {
                businessLogic = (_callback) =>
                {
                    this.gameStartTime = BaseManager<NetworkManager>.instance.timeSyncClient.GetServerTime();
                    
                    this.status = Status.WaitingForGameStart;

                    _callback(this.gameStartTime);
                };
            }

            // Whichever source is chosen, the callback stores the start time, enters
            // WaitingForGameStart and sends the analytics event; UpdateTick later switches to
            // Started when the clock reaches that time.
            businessLogic(gameStartTime =>
            {
                this.gameStartTime = gameStartTime;

                this.status = Status.WaitingForGameStart;

                Debug.LogFormat("Status: {0}", this.status);

                Analytics.SendEvent("Battle", "Started", string.Format("Multiplayer: {0}, Map ID: {1}", this.parameters.common.isMultiplayer, this.map.mapId), null, this.players.players.Length);
            });

            DoFlags();

            SocialUtils.GetActive().GetLocalProfileForEdit(0).SetState(UserState.Playing);

            // Snapshots the state right after loading; RestoreSession depends on this snapshot to
            // resync from tick 0.
            SaveStartGameState();
        }

        #region Connection

        /// <summary>
        /// Registers the matchmaking callbacks once the battle is shown: server victory, player
        /// disconnects and loss of the server connection.
        /// </summary>
        public void OnBattleVisible()
        {
            MultiplayerManager.SetOnVictory(() =>
            {
                this.players.me.Victory(true, true);
            });

            MultiplayerManager.SetOnGameClose(() =>
            {
            });

            MultiplayerManager.SetOnPlayerDisconnected((colorIndex) =>
            {
                this.players.OnPlayerDisconnectedFromServer(colorIndex);
            });

            MultiplayerManager.SetOnDisconnectFromServer(OnDisconnected);
        }

        /// <summary>
        /// Ignored once the battle is stopped. Clearing the focus-loss tick makes RestoreSession
        /// treat this as a full resync from the start state.
        /// </summary>
        public void OnDisconnected()
        {
            if (status == Status.Stopped) return;

            lastTickAfterFocusLost = -1;

            Reconnect();
        }

        void Reconnect()
        {
            this.isReconnecting = true;

            // OnDisconnected is also the failure callback, so a failed attempt starts another
            // reconnect.
            MultiplayerManager.TryReconnect(MultiplayerManager.lastConnectedHost, MultiplayerManager.lastConnectedPort, matchingParameters, RestoreSession, OnDisconnected);
        }

        /// <summary>
        /// Rejoins the room. Without a recorded focus-loss tick, the local simulation is rewound to
        /// tick 0 from startGameState with network events and history cleared, so the server can
        /// replay everything; otherwise only the ticks after the focus-loss tick are requested.
        /// </summary>
        private void RestoreSession()
        {
            ReconnectTO to = new ReconnectTO();
            to.roomId = matchingResult.roomId;
            
            if (this.lastTickAfterFocusLost < 0)
            {
                to.lastTick = 0;
                this.SetTick(0);
                
                network.DiscardAllEvents();
                network.ClearHistory();
                network.SetLoaded(this.startGameState);
                
                this.currentState.CopyFrom(this.startGameState);
                this.currentState.RestoreState(this);

                gameplay.OnBattleStarted();
            }
            else
            {
                to.lastTick = this.lastTickAfterFocusLost;
            }

            MultiplayerManager.MatchReconnect(to, (syncComplete) =>
            {
                isReconnecting = false;
                // A reconnect error ends the match for the local player as a disconnect defeat and
                // quits at once, with no end-game timeout.
                if (syncComplete != null && !string.IsNullOrEmpty(syncComplete.error))
                {
                    var error = syncComplete.error;

                    Debug.LogError("Reconnect fail: " + error);

                    Battle.current.players.me.SetDefeatStatus(BRINOLIO.Gameplay.Battle.Results.DefeatStatus.Disconnect);
                    MultiplayerManager.CleanUp();

                    this.Quit(true, false);
                }
                else
                {
                    // After a successful resume from a focus loss, the network treats the
                    // focus-loss tick as the oldest event tick, so rollback does not go further
                    // back.
                    if (lastTickAfterFocusLost >= 0)
                        network.SetOldestEventTick(lastTickAfterFocusLost);
                }

                lastTickAfterFocusLost = -1;
            });
        }

        /// <summary>
        /// Only multiplayer battles outside replay and editor react. Losing focus records the
        /// current tick; the next call while a tick is recorded (usually regaining focus) restores
        /// the session from that tick.
        /// </summary>
        public void OnFocusChanged(bool focusStatus)
        {
            if (isReconnecting)
                return;

            if (HasMode(Mode.Replay | Mode.Editor))
                return;

            if (!this.parameters.common.isMultiplayer)
                return;

            if (this.lastTickAfterFocusLost < 0 && !focusStatus)
            {
                this.lastTickAfterFocusLost = this.tick;
            }
            else if (this.lastTickAfterFocusLost >= 0)
            {
                if (isReconnecting)
                    return;
                
                RestoreSession();
            }
        }

        #endregion

        #region MainLoop

        /// <summary>
        /// Whole seconds until the start time, rounded down: 2500 ms left gives 2 and 1500 ms past
        /// gives -2. Replays and single-player use the local clock, multiplayer the server clock.
        /// </summary>
        public int GetSecondsToStart()
        {
            long currentTime = this.mode == Mode.Replay || !this.parameters.common.isMultiplayer
                                   ? BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime()
                                   : BaseManager<NetworkManager>.instance.timeSyncClient.GetServerTime();
            return Mathf.FloorToInt((this.gameStartTime - currentTime) / 1000f);
        }

        /// <summary>
        /// Global frame scale that multiplies the per-frame deltaTime in UpdateTick; it does not
        /// change the per-tick deltas, which use the per-group scales.
        /// </summary>
        public void SetTimeScale(float timeScale)
        {
            this.timeScale = timeScale;
        }

        public float GetTimeScale(ModuleBase.ModuleGroup group)
        {
            return this.timeScales[(byte)group];
        }

        /// <summary>
        /// Negative scales are ignored; zero is accepted and gives that group zero-length ticks.
        /// </summary>
        public void SetTimeScale(ModuleBase.ModuleGroup group, float scale)
        {
            if (scale < 0f) return;
            this.timeScales[(byte)group] = scale;
        }

        public void OnPreRenderCallback()
        {
            if (this.status != Status.Started) return;

            for (int index = 0; index < this.modules.Count; ++index)
                this.modules[index].OnPreRender();
        }

        /// <summary>
        /// Modules receive OnBattleStarted in list order before the start event is sent and the
        /// one-shot onStarted hook runs.
        /// </summary>
        public void OnBattleStarted()
        {
            for (int index = 0; index < this.modules.Count; ++index)
                this.modules[index].OnBattleStarted();

            GameManager.CleanUp(() => { });
            
            WindowSystem.SendManualEvent(new BattleStartEvent());

            if (onStarted != null)
            {
                onStarted();

                onStarted = null;
            }
        }

        public void OnBattleEnded()
        {
        }

        public bool isUpdating { get; private set; }

        /// <summary>
        /// Main per-frame step. The frame delta comes from the network clock, e.g. 40 ms elapsed at
        /// timeScale 0.5 gives deltaTime 0.02.
        /// </summary>
        public void UpdateTick()
        {
            var currentTime = network.GetCurrentTime();
            var clientTicksDeltaTime = currentTime - this.lastUpdateTime;
            this.lastUpdateTime = currentTime;

            float clientSecondsDelta = clientTicksDeltaTime / 1000f;
            float deltaTime = clientSecondsDelta * timeScale;

            // While waiting, modules still get frame updates and no ticks; the start time is
            // checked against server time in multiplayer and local time otherwise.
            if (this.status == Status.WaitingForGameStart)
            {
                foreach (var module in this.modules)
                    module.Update(deltaTime);

                var currentServerTime = this.mode != Mode.Replay && this.parameters.common.isMultiplayer
                                            ? BaseManager<NetworkManager>.instance.timeSyncClient.GetServerTime()
                                            : BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime();
                if (currentServerTime >= this.gameStartTime)
                {
                    this.status = Status.Started;
                    // The battle clock for results starts here, and endBattleTime is cleared until
                    // CollectResults sets it.
                    this.results.startBattleTime = this.network.GetCurrentTime();
                    this.results.endBattleTime = 0;

                    this.OnBattleStarted();
                    ArenaManager.OnBattleBegin(this);

                    if (CampaignManager.IsActive())
                        CampaignManager.Play(this.map.tutorial);
                }
            }

            // In replays and non-real matches the pause pushes the start time forward, so the tick
            // schedule resumes where it stopped instead of jumping ahead.
            if (this.status == Status.Paused)
            {
                if (HasMode(Mode.Replay) || !matchingParameters.real)
                {
                    UpdatePauseTime(clientSecondsDelta);
                }
            }

            if (this.status != Status.Started)
            {
                return;
            }

            if (this.GetRoot() == null || this.GetRoot().hudScreen == null)
            {
                Debug.Log("HudScreen is null while battle is started");

                return;
            }

            // While offline no ticks are advanced and no frame update runs, so the simulation
            // freezes until the connection is back.
            if (this.isOffline)
            {
                this.GetRoot().hudScreen.networkConnection.ShowHide(true);

                return;
            }

            this.GetRoot().hudScreen.networkConnection.ShowHide(false);

            Battle.current = this;

            this.advanceTick = true;

            long oldestTick, maxTick;   
            
            // A fake server (a non-real, non-replay match) skips both the rollback and the
            // per-tick network input.
            bool fakeServer = !HasMode(Mode.Replay) && !matchingParameters.real;
            
            // The network reports the tick range to simulate: oldestTick is where rollback resumes
            // and maxTick is exclusive, so after the loop the tick equals maxTick.
            this.network.UpdateTicks(this.gameStartTime, this.tick, out oldestTick, out maxTick, fakeServer);

            if (fakeServer == false)
            {
                this.eventDelegate.RollBackTo(oldestTick);
            }

            float battleTicksDelta = this.network.GetTickTime();

            this.tick = oldestTick;
            while (this.tick < maxTick)
            {
                // The random module is seeded per tick, so re-simulated ticks reproduce the same
                // random sequence.
                this.random.BeginTick(this.tick);

                if (fakeServer == false)
                {
                    this.network.BeginTick(this.tick, this.currentState);
                }

                for (int index = 0; index < this.modules.Count; ++index)
                {
                    // Stops advancing the remaining modules if a module cleared the current battle
                    // during this tick.
                    if (Battle.current == null)
                    {
                        break;
                    }

                    var module = this.modules[index];
                    // Each module's delta is the tick time scaled by its group, e.g. tick time
                    // 0.05 with group scale 2 gives 0.1.
                    var battleDelta = battleTicksDelta * this.timeScales[(byte)module.group];
                    module.AdvanceTick(battleDelta);
                }

                this.RecalcMaxTick();
                
                // When a replay reaches its last recorded tick, the completion callback runs and
                // the method returns without the frame update, leaving advanceTick true.
                if (this.HasMode(Mode.Replay) && this.tick == this.network.GetMaxReplayTick())
                {
                    if (this.onReplayComplete != null)
                    {
                        this.onReplayComplete();
                    }

                    return;
                }

                ++this.tick;
            }

            this.advanceTick = false;

            this.isUpdating = true;
            for (int index = 0; index < this.modules.Count; ++index)
            {
                this.modules[index].Update(deltaTime);
            }
            this.isUpdating = false;
            
            ArenaManager.OnBattleUpdate(this);
        }

        /// <summary>
        /// Accumulates pause time in milliseconds and moves gameStartTime by whole milliseconds
        /// only: a 0.0167 s frame adds 16 and carries 0.7 to the next frame.
        /// </summary>
        private void UpdatePauseTime(float deltaTime)
        {
            this.pauseTime += deltaTime * 1000f;
            var diff = (long) this.pauseTime;
            this.gameStartTime += diff;
            this.pauseTime -= diff;
        }

        /// <summary>
        /// Without forcing, a pause is allowed only for a started single-player battle, or at any
        /// time in a replay.
        /// </summary>
        public void Pause(bool forced = false)
        {
            Debug.Log("Pause, forced: " + forced);

            if (!forced)
            {
                if (status != Status.Started || parameters.common.isMultiplayer)
                    if (!HasMode(Mode.Replay))
                        return;
            }
            
            // A second Pause in a row stores Paused as the old status, so a single Resume then
            // leaves the battle and its modules paused.
            this.oldStatus = this.status;
            this.status = Status.Paused;

            this.PauseModules(true);
        }

        private void PauseModules(bool paused)
        {
            for (int index = 0; index < this.modules.Count; ++index)
                this.modules[index].SetPause(paused);
        }

        public void Resume()
        {
            this.status = this.oldStatus;
            var paused = this.status == Status.Paused;
            this.PauseModules(paused);
        }

        public void Play()
        {
            this.status = Status.Started;
        }

        public void Stop()
        {
            this.status = Status.Stopped;
        }

        /// <summary>
        /// Stamps the end time and replaces the statistics list with each player's live stats
        /// object.
        /// </summary>
        private void CollectResults()
        {
            this.results.endBattleTime = this.network.GetCurrentTime();

            this.results.matchStatistic =
                this.players.players
                    .Select(player => player.stats).ToList();
        }

        /// <summary>
        /// Ignored in replays. The defeat callback is cleared after it runs, so it fires at most
        /// once per battle.
        /// </summary>
        public void Defeat(Battle.Results.DefeatStatus reason)
        {
            if (HasMode(Mode.Replay)) return;

            this.CollectResults();

            this.results.localStatus = Battle.Results.LocalStatus.Defeat;
            this.results.defeatStatus = reason;

            if (this.onDefeat != null)
            {
                this.onDefeat();
            }

            this.onDefeat = null;
        }

        /// <summary>
        /// Unlike Defeat, the victory callback is kept unless eraseCallback is true, so it can fire
        /// again.
        /// </summary>
        public void Victory(bool eraseCallback = false)
        {
            if (HasMode(Mode.Replay)) return;

            this.CollectResults();

            this.results.localStatus = Battle.Results.LocalStatus.Victory;

            if (this.onVictory != null)
            {
                this.onVictory();
            }

            if (eraseCallback)
                this.onVictory = null;
        }

        public void Quit(bool forced = false, bool withTimeout = true)
        {
            // Set before the early returns, so isOffline turns false and the connection indicator
            // stays hidden even in replays or stopped battles.
            isQuitCalled = true;

            this.GetRoot().hudScreen.networkConnection.ShowHide(false);

            MultiplayerManager.ResetSetOnPlayerDisconnected();

            if (HasMode(Mode.Replay)) return;
            if (this.status == Status.Stopped) return;

            this.CollectResults();

            var timeout = withTimeout ? this.parameters.common.endGameTimeout : 0.0f;
            global::TweenerGlobal.instance.removeTweens(this);
            // The end sequence is delayed by the end-game timeout through a tween tagged with this
            // battle; the removeTweens call just before it cancels any earlier pending quit, so
            // only the latest Quit completes.
            global::TweenerGlobal.instance.addTween<Battle>(this, timeout, 0.0f, 1f).tag(this, this).onComplete(() =>
                {
                    this.status = Status.Stopped;

                    this.OnBattleEnded();
                    
                    ArenaManager.OnBattleEnd(this);

                    SocialUtils.GetActive().GetLocalProfileForEdit(0).SetState(UserState.OnlineAndBusy);

                    players.ClearSkillEffects();

                    global::TweenerGlobal.instance.removeGroup(Battle.current);
                    global::TweenerGlobal.gameTimeInstance.removeGroup(Battle.current);

                    // The onQuit callback receives the forced flag and is cleared afterwards, so
                    // it runs at most once.
                    if (this.onQuit != null)
                    {
                        this.onQuit(forced);
                    }

                    this.onQuit = null;
                });
        }

        /// <summary>
        /// Keyboard shortcuts: Delete simulates a server disconnect, keypad 0 saves a state
        /// snapshot and keypad 1 restores it.
        /// </summary>
        void DebugStates()
        {
            if (Input.GetKeyDown(KeyCode.Delete))
            {
                TestDisconnect();
            }

            if (Input.GetKeyDown(KeyCode.Keypad0))
                this.SaveState();
            if (Input.GetKeyDown(KeyCode.Keypad1))
                this.LoadState();
        }

        void TestDisconnect()
        {
            MultiplayerManager.DebugDisconnect();
        }

        private void SaveStartGameState()
        {
            this.startGameState = new BattleState();
            this.startGameState.CopyFrom(this.currentState);
        }
        
        /// <summary>
        /// Unloads the gameplay screen behind the loader and starts the campaign map again;
        /// campaign inactivity handling is suppressed until the unload finishes.
        /// </summary>
        public void RestartLocalGame()
        {
            GameplayScreen gameplayScreen = this.root.GetWindow<GameplayScreen>();

            WindowSystem.ShowAsyncLoader(() =>
            {
                CampaignManager.SuppressInactive(true);

                gameplayScreen.UnloadPre(() =>
                {
                    gameplayScreen.UnloadPost(); 
                    
                    CampaignManager.SuppressInactive(false);

                    CampaignManager.StartMap();

                    WindowSystem.HideAsyncLoader();
                });
            });
        }

        /// <summary>
        /// Returns the current network time, plus 5000 when useTimeout is true.
        /// </summary>
        public long GetTimeToMatchStart(bool useTimeout)
        {
            return network.GetCurrentTime() + (useTimeout ? 5000L : 0L);
        }

        /// <summary>
        /// Single snapshot slot: each SaveState overwrites tempState, and LoadState copies it back
        /// and applies it to the battle.
        /// </summary>
        public void SaveState()
        {
            this.tempState.CopyFrom(this.currentState);
        }

        public void LoadState()
        {
            this.currentState.CopyFrom(this.tempState);
            this.currentState.RestoreState(this);
        }

        /// <summary>
        /// Non-positive ticks are ignored; otherwise the event delegate runs up to the overwritten
        /// tick.
        /// </summary>
        public void SetLastOverwritedHistoryTick(long overwritedTick)
        {
            if (overwritedTick <= 0)
                return;
                
            eventDelegate.RunUpToTick(overwritedTick);
        }

        #endregion
    }
}
