using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's data (src/Resources) as DatabaseManager and the managers read it, on a signed-in guest.</summary>
    [Collection(GameHarness.Collection)]
    public class DatabaseTests
    {
        /// <summary>
        /// DatabaseMap's every header loads as a database item (prefab items as their SkillData),
        /// and the managers find what the jobs ask for: the heroes with their race, the campaign
        /// groups with their maps, an AI of each complexity for the maps' algorithm and a bot
        /// friend of each, the chests the server names, the first-start maps.
        /// </summary>
        [Fact]
        public void EveryHeaderLoadsAndTheManagersFindTheirItems()
        {
            using var session = ClientSession.Boot();
            var db = DatabaseManager.GetSource(x => x);
            Assert.Same(db, Resources.Load<DatabaseMap>("Data/Database/DatabaseMap"));
            foreach (var header in db.headers)
            {
                Object item = header.isMono ? (Object)header.Load<SkillData>() : header.Load<ScriptableObject>();
                Assert.True(item is IDatabaseItemBase, header.resourcesPath + " is no database item: " + item);
            }

            var heroes = HeroesManager.GetItems();
            Assert.Equal(new[] { 1, 2, 3 }, heroes.Select(h => h.info.clientId).OrderBy(x => x));
            foreach (var hero in heroes)
            {
                Assert.NotNull(hero.info.race);
                Assert.Same(hero.info.race, RacesManager.GetInfo(hero.info.race.clientId));
            }
            Assert.Equal(9, DatabaseManager.GetFilteredMono<SkillData>().Length);

            foreach (var complexity in new[] { AIComplexity.Easy, AIComplexity.Normal, AIComplexity.Hard, AIComplexity.Expert })
                Assert.Equal(complexity, AIManager.GetFirst(BRINOLIO.Gameplay.Modules.AI.Algorithm.Bishop, complexity).complexity);
            foreach (var complexity in new[] { AIComplexity.Easy, AIComplexity.Normal, AIComplexity.Hard, AIComplexity.Expert, AIComplexity.Default })
                Assert.Contains(DatabaseManager.GetFiltered<BotFriendInfo>(), b => b.aiComplexity == complexity);

            var maps = BaseManager<MapsManager>.instance;
            foreach (var group in CampaignManager.GetCampaignMapInfoGroups())
                foreach (var point in group.GetView().points)
                    Assert.Same(point.map, maps.GetMap(point.map.mapId));
            Assert.Contains(MapsManager.GetMapsForMatching(), m => m.id == 1001);
            foreach (var mapId in FirstStartManager.GetFirstMaps())
                Assert.NotNull(maps.GetMap(mapId));
            foreach (var chestClientId in session.Profile.chests.GetChests().Select(c => c.clientId))
                Assert.NotNull(ChestsManager.GetItem(chestClientId));
            Assert.DoesNotContain(session.game.Errors(), e => !e.StartsWith("StoreService"));
        }

        /// <summary>
        /// Each map loads through MapsManager.LoadMap with all its modules; its players' colours
        /// are distinct, its routes join every pair of its points (the AI looks a route up between
        /// any two), and every route its destructible objects close exists.
        /// </summary>
        [Fact]
        public void EveryMapLoadsWithAllItsModulesAndARouteBetweenEachPairOfPoints()
        {
            using var session = ClientSession.Boot();
            var maps = DatabaseManager.GetFiltered<MapBaseInfo>();
            Assert.Equal(new[] { 1001, 2001, 2002, 3001 }, maps.Select(m => m.mapId).OrderBy(x => x));
            foreach (var source in maps)
            {
                MapBaseInfo map = null;
                BaseManager<MapsManager>.instance.LoadMap(source.mapId, m => map = m, () => Assert.Fail("map " + source.mapId + " failed to load"));
                Assert.True(session.game.RunUntil(() => map != null, 10), "map " + source.mapId + " did not load");
                Assert.NotNull(map.preferences);
                Assert.NotNull(map.audio);
                Assert.NotNull(map.routes);
                Assert.NotNull(map.points);
                Assert.NotNull(map.destructibleObjects);
                Assert.NotNull(map.environment);
                Assert.NotNull(map.zones);
                Assert.NotNull(map.tutorial);
                Assert.NotNull(map.bot);
                Assert.NotNull(map.timeMod);

                var players = map.GetPlayers();
                Assert.True(players.Count >= 2);
                Assert.Equal(players.Count, players.Select(p => p.player.color).Distinct().Count());
                var count = map.GetPoints().Count;
                var pairs = map.routes.list.Select(r => (System.Math.Min(r.pointFromId, r.pointToId), System.Math.Max(r.pointFromId, r.pointToId))).ToList();
                Assert.Equal(count * (count - 1) / 2, pairs.Distinct().Count());
                Assert.All(pairs, p => Assert.InRange(p.Item2, 1, count - 1));
                foreach (var obj in map.destructibleObjects.list)
                    foreach (var closed in obj.closedRoutes)
                        Assert.Contains((System.Math.Min(closed.fromId, closed.toId), System.Math.Max(closed.fromId, closed.toId)), pairs);
            }
            Assert.DoesNotContain(session.game.Errors(), e => !e.StartsWith("StoreService"));
        }
    }
}
