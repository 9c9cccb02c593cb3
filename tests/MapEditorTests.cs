using System;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.MapEditor;
using BRINOLIO.Tools;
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
            var earlier = Battle.current;
            var hud = OpenEditor(out var game);
            var battle = Battle.current;
            Assert.NotSame(earlier, battle);
            Assert.True(battle.HasMode(Battle.Mode.Editor));
            Assert.NotNull(battle.editor);
            Assert.Equal(Resources.Load<MapBaseInfo>("Data/Maps/TwinFords/Map").mapId, battle.map.mapId);

            Tab<VillagesComponent>(hud, "Villages", game);
            var handles = hud.GetComponentsForListing().OfType<ControlPointComponent>().Where(c => c.IsVisible()).ToList();
            Assert.Equal(battle.gameplay.points.Count, handles.Count);
            Assert.DoesNotContain(game.Errors(), e => !e.StartsWith("StoreService"));
        }

        /// <summary>
        /// The tool buttons have no click in the code: the HUD's prefab wires them (a Button's
        /// persistent onClick). Villages' add adds a point and its remove takes the selected one
        /// away again; Zones' add adds a zone.
        /// </summary>
        [Fact]
        public void TheHudsToolButtonsAddAndRemoveAVillageAndAddAZone()
        {
            var hud = OpenEditor(out var game);
            var map = Battle.current.map;
            var villages = Tab<VillagesComponent>(hud, "Villages", game);
            var count = map.GetPoints().Count;
            Assert.True(villages.addNew.TryClick());
            game.Run(0.2f);
            Assert.Equal(count + 1, map.GetPoints().Count);
            Assert.True(villages.list.GetItem<ControlPointComponent>(count).TryClick());
            Assert.True(villages.removeCurrent.TryClick());
            game.Run(0.2f);
            Assert.Equal(count, map.GetPoints().Count);

            var zones = Tab<ZonesComponent>(hud, "Zones", game);
            var zoneCount = map.GetZones().Count;
            Assert.True(zones.addZone.TryClick());
            Assert.Equal(zoneCount + 1, map.GetZones().Count);
            Assert.DoesNotContain(game.Errors(), e => !e.StartsWith("StoreService"));
        }

        /// <summary>
        /// The keypad keys and the grid live in OnGUI: Keypad1 sets the AI complexity to 1, and the
        /// grid toggle's on state draws the grid (GUIExt makes its line texture on the first line).
        /// </summary>
        [Fact]
        public void OnGuiTakesTheKeypadAndDrawsTheToggledGrid()
        {
            var hud = OpenEditor(out var game);
            Tab<VillagesComponent>(hud, "Villages", game);
            Assert.NotEqual(1, Battle.current.matchingParameters.aiComplexity);
            Input.TapKey(KeyCode.Keypad1);
            game.Run(0.2f);
            Assert.Equal(1, Battle.current.matchingParameters.aiComplexity);

            GUIExt.lineTex = null;
            var grid = hud.GetComponentsForListing().OfType<ToggleItemComponent>().Single(t => t.GetText() == "Show/Hide Grid");
            // The toggle's item starts on while the grid is hidden: the first click turns it off.
            for (var i = 0; i < 2 && hud.showGrid == false; ++i) Assert.True(grid.TryClick());
            Assert.True(hud.showGrid);
            game.Run(0.1f);
            Assert.NotNull(GUIExt.lineTex);
            Assert.True(grid.TryClick());
            Assert.False(hud.showGrid);
            Assert.DoesNotContain(game.Errors(), e => !e.StartsWith("StoreService"));
        }

        /// <summary>Apply with letters in the value field keeps the point's value (TryParse, like the mode values).</summary>
        [Fact]
        public void ApplyWithLettersInTheValueKeepsThePointsValue()
        {
            var hud = OpenEditor(out var game);
            var villages = Tab<VillagesComponent>(hud, "Villages", game);
            var before = Battle.current.map.GetPoints()[2].GetCurrentValues().startValue;
            Assert.True(villages.list.GetItem<ControlPointComponent>(2).TryClick());
            villages.selected.valueLink.Get(out InputFieldComponent value).SetText("abc");
            Assert.True(villages.selected.applyLink.Get(out ButtonComponent apply).TryClick());
            game.Run(0.1f);
            Assert.Equal(before, Battle.current.map.GetPoints()[2].GetCurrentValues().startValue);
            Assert.Equal(before.ToString(), value.GetText());
            Assert.DoesNotContain(game.Errors(), e => !e.StartsWith("StoreService"));
        }

        /// <summary>
        /// The editor takes over isMeCheck and empties the AI list at load; closing the battle
        /// (the menu's Quit to menu) gives both back at unload, not whenever the collector gets to
        /// the module.
        /// </summary>
        [Fact]
        public void ClosingTheEditorGivesBackIsMeCheckAndTheAiList()
        {
            OpenEditor(out var game);
            var battle = Battle.current;
            Assert.NotNull(battle.players.isMeCheck);
            Assert.Empty(battle.ai.list);
            var closed = false;
            BRINOLIO.Managers.GameManager.CloseBattle(() => closed = true);
            Assert.True(BattleRun.RunUntil(() => closed, 10));
            Assert.Null(battle.players.isMeCheck);
            Assert.NotEmpty(battle.ai.bots);
            Assert.Equal(battle.ai.bots.Count, battle.ai.list.Count);
        }

        /// <summary>InitSplines again gives the earlier route visualizers back to the pool and spawns no more of them.</summary>
        [Fact]
        public void InitSplinesAgainRecyclesTheEarlierVisualizers()
        {
            OpenEditor(out var game);
            var count = UnityEngine.Object.FindObjectsOfType<SplineVisualizer>(true).Length;
            Assert.NotEmpty(Battle.current.routes.GetList());
            Battle.current.editor.InitSplines();
            Assert.Equal(count, UnityEngine.Object.FindObjectsOfType<SplineVisualizer>(true).Length);
        }

        /// <summary>
        /// A GameObject with MapLoader (the multiplayer map, Editor mode, a guest uid), as the player
        /// program builds it for --map-editor: it sets up the game, signs the guest in, loads the map
        /// and shows the gameplay screen in Editor mode, which opens the editor HUD.
        /// </summary>
        static EditorHUDScreen OpenEditor(out GameHarness game)
        {
            game = ClientSession.NewRun("editor-" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Assert.True(global::Player.Program.AddEventSystem());
            WindowSystem.GetInstance();
            var go = new GameObject("MapLoader");
            go.SetActive(false);
            var loader = go.AddComponent<MapLoader>();
            loader.map = Resources.Load<MapBaseInfo>("Data/Maps/TwinFords/Map");
            loader.mode = Battle.Mode.Editor;
            loader.uid = "editor-" + Guid.NewGuid().ToString("N");
            go.SetActive(true);
            var run = game;
            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<EditorHUDScreen>() is EditorHUDScreen w && w.GetState() == WindowObjectState.Shown, 30),
                "no editor HUD: " + GameHarness.Screen() + "\n" + string.Join("\n", run.Errors().Take(3)));
            return WindowSystem.FindOpened<EditorHUDScreen>();
        }

        /// <summary>Clicks the HUD's tab with that text and answers the tab's component.</summary>
        static T Tab<T>(EditorHUDScreen hud, string name, GameHarness game) where T : WindowComponent
        {
            Assert.True(hud.GetComponentsForListing().OfType<ButtonComponent>().First(b => b.GetText() == name).TryClick());
            game.Run(0.2f);
            return hud.GetComponentsForListing().OfType<T>().Single();
        }
    }
}
