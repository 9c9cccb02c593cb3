/*
 * Campaign test that plays the map points of a campaign group one after another, wins every battle
 * at once and waits for the main menu before moving to the next point. The points run through
 * Utilities.CallInSequence. Each item moves the sequence on by invoking its callback once the main
 * menu reopens or an exception has been recorded. Battle.onStarted and the tutorial flag are
 * shared global state: the test changes them for each map and resets them when the sequence
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BRINOLIO.Gameplay;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Database;
using UnityEngine.UI.Windows;
using BRINOLIO.UI.Mobile.Campaign.Victory;
using static BRINOLIO.Gameplay.Battle.Results;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Menu;
using BRINOLIO.UI.Mobile.MainMenu;
using UnityEngine.UI;
using UnityEngine.Events;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Menu.CampaignTab.Components.Map;
using ME;
using BRINOLIO.UI.BattlePreparing.Waiting;

namespace BRINOLIO.Managers.Console.SubModules.TestsImpl
{
    using Tests = BRINOLIO.Managers.Console.SubModules.Tests;
    using Battle = BRINOLIO.Gameplay.Battle;

    public class TestCampaignGroup : Tests.TestBase
    {
        /// <summary>
        /// Stopping turns the tutorial back on, because the run switches it off before each map.
        /// </summary>
        protected override void Stop()
        {
            CampaignManager.SetTutorialActive();
        }

        [Executable]
        [Help("Run Campaign Test")]
        public void RunCampaign(int groupId, AIComplexity complexity)
        {
            this.RunCampaign(groupId, 0, complexity);
        }

        [Executable]
        [Help("Run campaign test from specified index [0..N] where N - points count")]
        public void RunCampaign(int groupId, int mapIndex, AIComplexity complexity)
        {
            this.DoRun();

            var groupInfo = CampaignManager.GetCampaignMapInfoById(groupId);

            var points = groupInfo.GetView().points;
            var pointsList = new List<PointComponent>();

            // Points before mapIndex are skipped. For example, mapIndex 2 on five points runs
            // points 2, 3 and 4, and an index at or past the end leaves the list empty.
            for (int i = mapIndex; i < points.Length; ++i)
            {
                pointsList.Add(points[i]);
            }

            Debug.Log("Run test");
            
            Utilities.CallInSequence(() =>
            {
                CampaignManager.SetTutorialActive();
                Battle.onStarted = null;
                Debug.Log("Test completed!");
                this.End();
            }, pointsList, (PointComponent item, System.Action callback) =>
            {
                // Once the test is stopped, the callback is never invoked, so no later point
                // starts.
                if (this.stopped == true) return;

                Debug.Log(string.Format("~~~~~Run test iteration: {0}", item.map));

                try
                {
                    MapBaseInfo map = item.map;

                    HeroesManager.HeroItem[] heroesEnemy;
                    var heroes = CampaignManager.GetHeroes(map, out heroesEnemy);

                    // Each battle ends as soon as it starts, because the local player's enemies
                    // are defeated with surrender status.
                    Battle.onStarted = () =>
                    {
                        Battle.current.gameMod.DefeatEnemies(Battle.current.players.me, Battle.Results.DefeatStatus.Surrender);
                    };
                    CampaignManager.SetTutorialInactive();
                    // The requested complexity is capped at the point's maximum, so a value above
                    // item.maxComplexity is replaced by item.maxComplexity. The first hero
                    // returned for the map is used.
                    CampaignManager.StartMap(groupInfo, map, (int)complexity <= (int)item.maxComplexity ? complexity : item.maxComplexity, item.maxComplexity, heroes[0].info.clientId, 0, () =>
                    {
                        var victory = WindowSystem.FindOpened<VictoryScreen>();
                        victory.DoContinueButton();
                        
                        // The handler is declared before it is assigned so that it can unsubscribe
                        // itself when the main menu opens; otherwise it would fire again on later
                        // windows.
                        Action<WindowBase> action = null;
                        action = (window) =>
                        {
                            if (window is MainMenuScreen)
                            {
                                WindowSystem.onWindowOpened -= action;
                                callback.Invoke();
                            }
                        };
                        WindowSystem.onWindowOpened += action;
                    }, true);
                }
                catch (Exception ex)
                {
                    // A failing point is recorded and skipped, so the sequence still continues.
                    this.RegisterException(ex);
                    callback.Invoke();
                }
            }, true);
        }
    }
}
