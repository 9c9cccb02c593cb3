#if SERVER_API
using System.Collections.Generic;

using BRINOLIO.ServerApi;

using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Gameplay.Modules.Mods;

namespace BRINOLIO.Managers.Tournaments
{
    using BRINOLIO.Menu.MultiplayerTournamentsGrid.Components;
    using UnityEngine;

    [System.Serializable]
    public class Grid
    {
        public Grid.Item root = null;
        public int maxSlots;

        public enum Status : byte
        {
            None,
            Started,
            Player1Won,
            Player2Won,
            Failed
        }

        public class Item
        {
            public Grid.Item prev1 = null;
            public Grid.Item prev2 = null;
            public IProfile playerInfo1 = null;
            public IProfile playerInfo2 = null;
            public long matchId = 0;

            public Grid.Status status;

            public ItemComponent itemComponent = null;
        };
    }

    [System.Serializable]
    public class Condition
    {

        public int gameTime = 0; // in seconds
        public int breakTime = 0; // in seconds
        public int breakEvery = 0; // every N matches
        public ModType mods; // if any mod
        public int wins = 0; // Wins N - is used for a final to detect for the every single match to be right now

        public override string ToString()
        {
            return BaseManager<TournamentsManager>.instance.settings.GetStringFromCondition(this);
        }

    }

    [System.Serializable]
    public class Tournament
    {

        static int TEST_CD_SEC = 100;

        public List<Condition> conditions = new List<Condition>();

        public int members = 0;
        public int currentMembers = 0;
        public long startTs = 0;

        public bool takePart = false;

        double countdown = 0;

        Grid grid = null;

        public Tournament()
        {
            
        }

        public Tournament Default()
        {

            conditions.Clear();

            conditions.Add(
                new Condition() {
                    gameTime = 300,  // 5 min in seconds
                    breakTime = 60 // 1 min in seconds
                });

            conditions.Add(
                new Condition() {
                    breakEvery = 3, // every 3 matches break for 3 min
                    breakTime = 180
                });

            conditions.Add(
                new Condition() {
                    // final
                    wins = 1
                });

            conditions.Add(
                new Condition()
                {
                    mods = ModType.Conquest
                });

            this.members = 0;
            this.currentMembers = 0;
            this.takePart = false;
            this.startTs = BRINOLIO.Managers.BaseManager<NetworkManager>.instance.timeSyncClient.GetServerTime() + 1000L * Tournament.TEST_CD_SEC;

            this.grid = new Grid();

            // TEST
            this.members = 14;
            this.grid.maxSlots = 16;
            this.grid.root = FillTestGrid(Mathf.CeilToInt(Mathf.Log(this.members, 2)) - 1, this.members);

            return this;

        }

        private Grid.Item FillTestGrid(int levels, int members)
        {
            
            Grid.Item item = new Grid.Item();
            if (levels > 0)
            {
                item.prev1 = FillTestGrid(levels - 1, (members >> 1) + (members & 1));
                item.prev2 = FillTestGrid(levels - 1, (members >> 1));
            }
            if (levels == 0)
            {
                if (members > 0)
                {
                    item.playerInfo1 = new Profile();
                    (item.playerInfo1 as Profile).SetServerUserId(UnityEngine.Random.Range(10000, 20000));
                    (item.playerInfo1 as Profile).SetUserName("TestLord" + item.playerInfo1.id);
                }
                if (members > 1)
                {
                    item.playerInfo2 = new Profile();
                    (item.playerInfo2 as Profile).SetServerUserId(UnityEngine.Random.Range(10000, 20000));
                    (item.playerInfo2 as Profile).SetUserName("TestLord" + item.playerInfo2.id);
                }
            }
            item.matchId = levels;
            item.status = Grid.Status.None;

            return item;

        }

        public void UpdateTimer()
        {
            long delta = (startTs - BRINOLIO.Managers.BaseManager<NetworkManager>.instance.timeSyncClient.GetLocalTime());
            this.countdown = delta / 1000.0; // in seconds
            
        }

        public void Update(float deltaTime)
        {
            this.countdown -= deltaTime;
            if (this.countdown < 0)
            {
                this.countdown = 0;
            }
        }

        public double GetCountdown()
        {
            return this.countdown;
        }

        public void Register()
        {

            this.takePart = true;
            ++this.members;

            NetworkManager.TournamentRegister((ResponseData<StateTO> response) => {
                if (response.WithError())
                {
                    this.takePart = false;
                    --this.members;
                    return;
                }
                StateTO stateTO = response.GetData();
                this.takePart = stateTO.takePart;
                this.members = stateTO.members;
                
            });

        }

        public void Unregister()
        {

            this.takePart = false;
            --this.members;

            NetworkManager.TournamentUnregister((ResponseData<StateTO> response) => {
                if (response.WithError())
                {
                    this.takePart = true;
                    ++this.members;
                    return;
                }
                StateTO stateTO = response.GetData();
                this.takePart = stateTO.takePart;
                this.members = stateTO.members;
            });

        }

        public bool IsRegistered()
        {
            return this.takePart;
        }

        public bool IsReadyToMatch()
        {
            return GetCountdown() < 60.0;
        }

        public Grid GetGrid()
        {
            return this.grid;
        }

        public static Tournament FromTO(TournamentTO to)
        {

            Tournament t = new Tournament();

            t.conditions = JSONT.Deserialize<List<BRINOLIO.Managers.Tournaments.Condition>>(to.conditions);
            t.members = to.members;
            t.currentMembers = to.currentMembers;
            t.startTs = to.startTs;
            t.takePart = to.takePart;

            t.grid = new Grid();
            t.grid.maxSlots = 1 << Tournament.GridLevels(to.root);
            t.grid.root = Tournament.FillGrid(to.root);

            return t;
        }

        private static int GridLevels(TournamentTO.Item i)
        {
            return (null == i || null == i.r ? 1 : GridLevels(i.r) + 1);
        }
        private static Grid.Item FillGrid(TournamentTO.Item i) {
            if (i == null) {
                return null;
            }

            Grid.Item item = new Grid.Item();

            item.prev1 = FillGrid(i.l);
            item.prev2 = FillGrid(i.r);
            if (i.pl != null) {
                Profile profile = new Profile();
                profile.SetServerUserId(i.pl.id);
                profile.SetUserName(i.pl.name);

                item.playerInfo1 = profile;
            }
            if (i.pr != null) {
                Profile profile = new Profile();
                profile.SetServerUserId(i.pr.id);
                profile.SetUserName(i.pr.name);

                item.playerInfo2 = profile;
            }
            item.matchId = i.matchId;
            item.status = (Grid.Status)i.status;

            return item;
        }

    }
}
#endif
