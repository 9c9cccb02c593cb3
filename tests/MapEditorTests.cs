using System;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.MapEditor;
using BRINOLIO.UI.EditorTools.Components;
using BRINOLIO.UI.EditorTools.EditorHUD;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using Xunit;

namespace Game.Tests
{
    /// <summary>J20: the map editor's start, the scene the player program builds for --map-editor.</summary>
    [Collection(GameHarness.Collection)]
    public class MapEditorTests
    {
        /// <summary>
        /// A GameObject with MapLoader (the multiplayer map, Editor mode, a guest uid): it sets up
        /// the game, signs the guest in, loads the map and shows the gameplay screen in Editor mode,
        /// which opens the editor HUD; its Villages tab lists a handle for each of the map's points.
        /// </summary>
        [Fact]
        public void MapLoaderOpensTheEditorHudWithAHandleForEachPoint()
        {
            var game = ClientSession.NewRun("editor-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Assert.True(global::Player.Program.AddEventSystem());
            WindowSystem.GetInstance();
            var map = Resources.Load<MapBaseInfo>("Data/Maps/TwinFords/Map");
            var earlier = Battle.current;
            var go = new GameObject("MapLoader");
            go.SetActive(false);
            var loader = go.AddComponent<MapLoader>();
            loader.map = map;
            loader.mode = Battle.Mode.Editor;
            loader.uid = "editor-" + Guid.NewGuid().ToString("N");
            go.SetActive(true);

            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<EditorHUDScreen>() is EditorHUDScreen w && w.GetState() == WindowObjectState.Shown, 30),
                "no editor HUD: " + GameHarness.Screen() + "\n" + string.Join("\n", game.Errors().Take(3)));
            var battle = Battle.current;
            Assert.NotSame(earlier, battle);
            Assert.True(battle.HasMode(Battle.Mode.Editor));
            Assert.NotNull(battle.editor);
            Assert.Equal(map.mapId, battle.map.mapId);

            var hud = WindowSystem.FindOpened<EditorHUDScreen>();
            var villagesTab = hud.GetComponentsForListing().OfType<ButtonComponent>().First(b => b.GetText() == "Villages");
            Assert.True(villagesTab.TryClick());
            game.Run(0.2f);
            var handles = hud.GetComponentsForListing().OfType<ControlPointComponent>().Where(c => c.IsVisible()).ToList();
            Assert.Equal(battle.gameplay.points.Count, handles.Count);
            Assert.DoesNotContain(game.Errors(), e => !e.StartsWith("StoreService"));
        }
    }
}
