using System;
using System.Linq;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.Mobile.MainMenu;
using UnityEngine.UI.Windows;
using Xunit;
using ServerState = ServerStandIn.State;

namespace Game.Tests
{
    /// <summary>
    /// The main menu as a returning player reaches it: GameHarness with the server, a device of its
    /// own (local.xml's duid) that has played the first-start maps, and optionally a server profile
    /// for that device made beforehand (what earlier play left on the server), then the game's own
    /// boot and guest sign-in to MainMenuScreen.
    /// </summary>
    public static class MainMenuRun
    {
        /// <summary>The device id of the last Start (its local.xml duid).</summary>
        public static string Duid { get; private set; }

        /// <summary>A new run folder for the device duid, with its server profile made first when given.</summary>
        public static GameHarness NewRun(string duid, Action<ServerStandIn.User> serverProfile)
        {
            var game = ClientSession.NewRun(duid);
            if (serverProfile != null)
            {
                lock (ServerState.Gate)
                {
                    var user = ServerState.Create();
                    user.duid = duid;
                    serverProfile(user);
                }
            }
            return game;
        }

        public static GameHarness Start(Action<ServerStandIn.User> serverProfile = null, params int[] firstMapsCompleted)
        {
            var duid = Duid = "menu-" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var game = NewRun(duid, serverProfile);
            game.SaveFirstStartCompleted(firstMapsCompleted);
            game.ShowStart(GameHarness.GameStart);
            Assert.True(game.RunUntilShown<MainMenuScreen>(60f),
                "no main menu; shown: " + GameHarness.Screen() + "\nerrors:\n" + string.Join("\n", game.Errors().Take(5)));
            game.Run(1f);
            return game;
        }

        /// <summary>
        /// The same device started again (a new process: the engine and managers reset) with what
        /// it saved: its run folder (PlayerPrefs) and device id.
        /// </summary>
        public static GameHarness Restart(GameHarness before)
        {
            UnityEngine.PlayerPrefs.Save();
            var game = GameHarness.Reset(withServer: true, runDir: before.RunDir);
            System.IO.File.WriteAllText(System.IO.Path.Combine(game.RunDir, "local.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<properties>\n  <duid>" + Duid + "</duid>\n  <authHost>127.0.0.1</authHost>\n  <authPort>" + game.Server.http + "</authPort>\n</properties>\n");
            game.ShowStart(GameHarness.GameStart);
            Assert.True(game.RunUntilShown<MainMenuScreen>(60f), "no main menu after the restart; shown: " + GameHarness.Screen());
            game.Run(1f);
            return game;
        }

        /// <summary>The server stand-in's game data (data.json), the server started if it was not yet.</summary>
        public static ServerStandIn.Data Data
        {
            get { GameHarness.StartServer(); return ServerStandIn.Program.data; }
        }

        /// <summary>The server stand-in's ports (started if it was not yet).</summary>
        public static GameHarness.ServerPorts StartServerPorts() => GameHarness.StartServer();

        public static MainMenuScreen Menu => WindowSystem.FindOpened<MainMenuScreen>();

        public static T Item<T>() where T : class => Menu.carouselComponent.FindItem<T>();

        public static ILocalProfile Profile => SocialUtils.GetActive().GetLocalProfile();

        /// <summary>The server's own record of the signed-in player.</summary>
        public static ServerStandIn.User ServerUser
        {
            get { lock (ServerState.Gate) return ServerState.Get(Profile.serverUserId); }
        }

        /// <summary>True when a window of type T is shown now.</summary>
        public static bool IsShown<T>() where T : WindowBase => WindowSystem.FindOpened<T>() is T w && w.GetState() == WindowObjectState.Shown;

        /// <summary>Runs frames until a window of type T is shown; fails with what is shown otherwise.</summary>
        public static T WaitShown<T>(this GameHarness game, float timeout = 10f) where T : WindowBase
        {
            Assert.True(game.RunUntilShown<T>(timeout), "no " + typeof(T).Name + "; shown: " + string.Join(", ", GameHarness.Windows().Select(w => w.GetType().Name))
                + "\nerrors:\n" + string.Join("\n", game.Errors().Take(5)));
            return WindowSystem.FindOpened<T>();
        }

        /// <summary>No exception was logged since the start (a fault in a callback the engine would only log).</summary>
        public static void NoExceptions(this GameHarness game)
        {
            lock (game.Log)
            {
                var faults = game.Log.Where(x => x.Key == UnityEngine.LogType.Exception).Select(x => x.Value).ToList();
                Assert.True(faults.Count == 0, "exceptions logged:\n" + string.Join("\n", faults.Take(3)));
            }
        }

        public static void Click(this GameHarness game, UnityEngine.UI.Windows.Components.ButtonComponent button, float run = 1f)
        {
            Assert.True(button.TryClick(), "the button takes no click: " + button);
            game.Run(run);
        }
    }
}
