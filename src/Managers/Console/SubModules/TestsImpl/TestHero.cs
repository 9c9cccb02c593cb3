/*
 * Hero test that starts an emulator match on map 1 in free-for-all conquest mode, using the given
 * hero id and level and taking the hero's skins and data from the local profile. When the battle
 * starts, the onStarted hook turns on the local player's skill-forever state and disables all
 * bots. It also makes the players' isMeCheck always return true and then ends the test.
 */
using System;
using UnityEngine;
using BRINOLIO.Gameplay;
using static BRINOLIO.Gameplay.Battle;
using BRINOLIO.Database;
using UnityEngine.UI.Windows;
using BRINOLIO.UI.Mobile.Campaign.Victory;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Menu;
using BRINOLIO.UI.Mobile.MainMenu;
using UnityEngine.UI;
using UnityEngine.Events;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.UI.BattlePreparing.Waiting;

namespace BRINOLIO.Managers.Console.SubModules.TestsImpl
{
    using Tests = BRINOLIO.Managers.Console.SubModules.Tests;
    using Battle = BRINOLIO.Gameplay.Battle;

    public class TestHero : Tests.TestBase
    {
        /// <summary>
        /// Stopping undoes nothing, so the battle and the settings made by its hook stay as they
        /// are.
        /// </summary>
        protected override void Stop()
        {
            
        }

        [Executable]
        [Help("Run Hero Test")]
        public void RunHero(int heroId, int heroLevel)
        {
            this.DoRun();

            var mapId = 1;

            var matchParameters = new MultiplayerManager.Matching.Parameters().FillForRatingMatch();
            matchParameters.SetMode(BRINOLIO.Database.Map.Mode.FFA);
            matchParameters.SetWinMode(ModType.Conquest);
            matchParameters.mapId = mapId;
            matchParameters.real = false;
            matchParameters.emulator = true;
            matchParameters.heroLevel = heroLevel;
            matchParameters.heroClientId = heroId;
            matchParameters.heroSkinIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinIndex(matchParameters.heroClientId);
            matchParameters.heroSkinBuildingIndex = SocialUtils.GetActive().GetLocalProfile().GetSkinBuildingIndex(matchParameters.heroClientId);
            matchParameters.FillHeroFromProfile(SocialUtils.GetActive().GetLocalProfile(), heroId);

            matchParameters.aiComplexity = 1;

            // Battle.onStarted is a shared static hook, and assigning it replaces any handler set
            // earlier.
            Battle.onStarted = () =>
            {
                var me = Battle.current.players.me;
                me.SetSkillForeverState(true);
                AIBase.isAllBotsDisabled = true;
                Battle.current.players.isMeCheck = () =>
                {
                    return true;
                };

                this.End();
            };

            // The match parameters reach the WaitingScreen through its callback.
            WindowSystem.Show<WaitingScreen>((w) =>
            {
                w.OnParametersPass(matchParameters);
            });
        }
    }
}
