using System;
using System.Linq;
using System.Threading;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.UI.BattlePreparing.Waiting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A battle as the player starts and plays it: the waiting screen given the match parameters,
    /// frames run while the battle's clock (the real clock the game reads) goes on, the mouse
    /// events the mouse input module sends to the gameplay at a point's screen position.
    /// </summary>
    public static class BattleRun
    {
        /// <summary>
        /// Frames until the condition holds, or false after that many seconds of real time: a
        /// battle's ticks follow the clock (TimeSyncClient's local time), not the frame count.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, double seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                EngineLoop.Step(GameHarness.Step);
                Thread.Sleep(5);
            }
            return true;
        }

        /// <summary>
        /// The match parameters of the desktop "versus AI" Go button (MultiplayerVersusAITabScreen.GoFight:
        /// FillForLocalMatch, emulator and not real, the profile's hero), with the map and the AI's
        /// complexity chosen as console "mp localai" chooses them.
        /// </summary>
        public static MultiplayerManager.Matching.Parameters LocalMatch(int mapId, AIComplexity complexity)
        {
            var p = new MultiplayerManager.Matching.Parameters().FillForLocalMatch();
            p.heroClientId = SocialUtils.GetActive().GetLocalProfile().heroClientId;
            p.mapId = mapId;
            p.SetAIComplexity(complexity);
            return p;
        }

        /// <summary>Shows the waiting screen with the parameters and runs until the battle has started.</summary>
        public static Battle Start(MultiplayerManager.Matching.Parameters parameters)
        {
            var earlier = Battle.current;
            WindowSystem.Show<WaitingScreen>(w => w.OnParametersPass(parameters));
            return Started(earlier);
        }

        /// <summary>Runs until a battle other than the earlier one (Battle.current stays set after a battle) exists and has started (after its start countdown).</summary>
        public static Battle Started(Battle earlier)
        {
            Assert.True(RunUntil(() => Battle.current != null && Battle.current != earlier && Battle.current.status == Battle.Status.Started, 30),
                "the battle did not start; shown: " + GameHarness.Screen() + "; status " + Battle.current?.status);
            return Battle.current;
        }

        /// <summary>Where a map point is on the screen, through the gameplay window's camera.</summary>
        public static Vector2 ScreenOf(Battle battle, PointInfo point)
        {
            return battle.GetRoot().GetWindow().workCamera.WorldToScreenPoint(point.viewController.transform.position);
        }

        /// <summary>A mouse event as MouseInputModule queues and executes it (its static events, which the gameplay listens to).</summary>
        public static void Mouse(MouseInputModule.MouseEventData.MouseEventType type, PointerEventData.InputButton button, Vector2 position)
        {
            var data = new MouseInputModule.MouseEventData
            {
                mouseEventType = type,
                position = position,
                mouseDownPosition = position,
                actionButton = button,
            };
            data.SetButtonState(button == PointerEventData.InputButton.Left ? MouseInputModule.MouseEventData.Button.Left : MouseInputModule.MouseEventData.Button.Right,
                type != MouseInputModule.MouseEventData.MouseEventType.Up);
            Assert.True(data.Execute());
        }

        /// <summary>A click on a map point: press and release there.</summary>
        public static void Click(Battle battle, PointInfo point, PointerEventData.InputButton button)
        {
            var at = ScreenOf(battle, point);
            Mouse(MouseInputModule.MouseEventData.MouseEventType.Down, button, at);
            Mouse(MouseInputModule.MouseEventData.MouseEventType.Up, button, at);
            EngineLoop.Step(GameHarness.Step);
        }

        public static PointInfo[] PointsOf(Battle battle, BRINOLIO.Gameplay.Player owner) => battle.gameplay.points.Where(p => p.GetOwner() == owner).ToArray();

        /// <summary>The point nearest to from that the player does not own.</summary>
        public static PointInfo NearestOther(Battle battle, PointInfo from, BRINOLIO.Gameplay.Player player) =>
            battle.gameplay.points.Where(p => p.GetOwner() != player).OrderBy(p => (p.GetPosition() - from.GetPosition()).sqrMagnitude).First();
    }
}
