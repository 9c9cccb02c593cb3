using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Managers;
using BRINOLIO.UI.Mobile.Multiplayer.EndMatch;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J2 and J3: a battle against the computer and a campaign map, started as their screens start
    /// them, on a guest signed in as the login screen signs in (ClientSession), the server
    /// stand-in in this process.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class BattleTests
    {
        /// <summary>
        /// The "versus AI" Go button's parameters on the multiplayer map against the Expert AI:
        /// the waiting screen brings the battle up, ticks run, the player's units leave home on
        /// a route when the player selects home and right-clicks a neutral house (the mouse
        /// events the input module sends), that house becomes the player's, the computer takes
        /// points of its own; the game sped up as the console's "g timescale" does; left alone the player loses
        /// everything and the battle ends in defeat with the match-end screen.
        /// </summary>
        [Fact]
        public void LocalBattleAgainstTheComputerRunsAndEndsInDefeatWhenThePlayerLosesAll()
        {
            using var session = ClientSession.Boot();
            var bootErrors = session.game.Errors().Count;
            var battle = BattleRun.Start(BattleRun.LocalMatch(1001, AIComplexity.Expert));
            Assert.False(battle.parameters.common.isMultiplayer);
            var me = battle.players.me;
            var computer = battle.players.players.Single(p => p != me);
            Assert.True(computer.isBot);

            var home = BattleRun.PointsOf(battle, me).Single();
            var target = BattleRun.NearestOther(battle, home, me);
            Assert.True(target.GetOwner().info.isNeutral);
            battle.GetRoot().hudScreen.SetPercent(1f);
            BattleRun.Click(battle, home, PointerEventData.InputButton.Left);
            BattleRun.Click(battle, target, PointerEventData.InputButton.Right);
            Assert.Contains(battle.units.groups, g => g.owner == me && g.toPoint == target);
            battle.SetTimeScale(ModuleBase.ModuleGroup.Gameplay, 5f);
            Assert.True(BattleRun.RunUntil(() => target.GetOwner() == me, 20), "the neutral house was not taken: " + target.GetValue());
            Assert.True(battle.maxTick > 0);
            Assert.True(BattleRun.RunUntil(() => BattleRun.PointsOf(battle, computer).Length > 1, 20), "the computer took no point");

            battle.SetTimeScale(ModuleBase.ModuleGroup.Gameplay, 20f);
            Assert.True(BattleRun.RunUntil(() => battle.status == Battle.Status.Stopped, 40), "no end; the player holds " + BattleRun.PointsOf(battle, me).Length + " points");
            Assert.Empty(BattleRun.PointsOf(battle, me));
            Assert.True(me.dead);
            Assert.Equal(Battle.Results.LocalStatus.Defeat, battle.results.localStatus);
            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<EndMatchScreen>() != null, 10), "no end screen: " + GameHarness.Screen());
            // The match's length from its millisecond stamps, as the map panel formats it.
            Assert.Matches(@"^\d\d:\d\d\.\d\d$", WindowSystem.FindOpened<EndMatchScreen>().GetComponentInChildren<BRINOLIO.UI.Mobile.Multiplayer.EndMatch.Components.MapInfoComponent>().duration.GetText());
            Assert.Empty(session.game.Errors().Skip(bootErrors));
        }

        /// <summary>
        /// The campaign list's start of the campaign group's first map (CampaignManager.StartMap
        /// with the point's map, Normal): a campaign battle; when the computer gives up (the
        /// console's "g victory": its players surrender) the player wins, CampaignManager.SetCompleted
        /// records the map at Normal (two stars) in the local profile's campaign data, saved on the
        /// device, not waiting for sync (the server took it), and the victory is shown (the first-start mission's drop for
        /// test variant A).
        /// </summary>
        [Fact]
        public void CampaignMapWonIsSavedWithItsStars()
        {
            using var session = ClientSession.Boot();
            var bootErrors = session.game.Errors().Count;
            var group = CampaignManager.GetCampaignMapInfoById(2);
            var point = group.GetView().points.First();
            var map = point.map;
            Assert.Equal(2001, map.mapId);
            Assert.False(CampaignManager.IsCompleted(group, map));

            var earlier = Battle.current;
            CampaignManager.StartMap(group, map, AIComplexity.Normal, point.maxComplexity, session.Profile.heroClientId, 1, null, true);
            var battle = BattleRun.Started(earlier);
            Assert.True(CampaignManager.IsActive());
            Assert.True(BattleRun.RunUntil(() => battle.maxTick > 30, 10));
            battle.gameMod.DefeatEnemies(battle.players.me, Battle.Results.DefeatStatus.Surrender);

            Assert.True(BattleRun.RunUntil(() => WindowSystem.FindOpened<EndMatchScreen>() != null, 20), "no victory screen: " + GameHarness.Screen());
            Assert.Equal(Battle.Results.LocalStatus.Victory, battle.results.localStatus);
            Assert.True(CampaignManager.IsCompleted(group, map, AIComplexity.Normal));
            var saved = session.Profile.binData.campaign.GetItem(map);
            Assert.Equal(2, saved.stars);
            Assert.False(saved.waitForSync);
            Assert.True(UnityEngine.PlayerPrefs.HasKey("LocalProfile.BinData"));
            Assert.NotNull(session.Profile.chests.GetSlotChest(1));
            Assert.Empty(session.game.Errors().Skip(bootErrors));
        }
    }
}
