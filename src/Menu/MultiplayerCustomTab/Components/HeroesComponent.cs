/*
 * Fills a fixed set of player panels for a custom multiplayer lobby from an array of slots. Each
 * Slot holds a profile, a color and a team, and turns itself into a PlayerConnectionInfo. SetInfo
 * hides every panel, then shows and fills the first two, three or four according to the player
 * count. OnInit must run before SetInfo, because it builds the players array from the linkers.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.UI.BattlePreparing;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Menu.MultiplayerCustomTab.Components
{
    using Database.Map;
    using Map = BRINOLIO.Database.Map;
    using Managers;
    using static Managers.Multiplayer.MultiplayerManager.Matching.Result;

    public class HeroesComponent : WindowComponent
    {
        /// <summary>
        /// One lobby position; an empty position has a null userInfo.
        /// </summary>
        public class Slot
        {
            public IProfile userInfo;
            public RaceInfo.PlayerColor color;
            public MapInfo.Team team;

            public PlayerConnectionInfo GetPlayerInfo()
            {
                // An empty slot yields null instead of throwing, and that null is handed to the
                // panel as it is.
                if (this.userInfo == null) return null;
                
                // Hero id, hero level and both skin indices are read from the profile, so only the
                // color and the team come from the slot itself.
                return new PlayerConnectionInfo(
                    this.userInfo,
                    this.color,
                    this.team, 
                    this.userInfo.heroClientId, 
                    this.userInfo.GetHeroItem().level,
                    this.userInfo.skinIndex,
                    this.userInfo.skinBuildingIndex);
            }
        }

        public LinkerComponent[] linkers;
        public PlayerComponent[] players;

        public override void OnInit()
        {
            base.OnInit();

            // Resolves one panel per linker in order, so players[i] matches linkers[i]; this
            // replaces any array assigned in the inspector.
            this.players = new PlayerComponent[linkers.Length];
            for (int i = 0; i < this.linkers.Length; i++) this.linkers[i].Get(ref this.players[i]);
        }

        public void SetInfo(int playersCount, MapBaseInfo mapInfo, Slot[] slots)
        {
            // Hiding every panel first clears panels left over from an earlier call with a larger
            // count.
            for (int i = 0; i < this.players.Length; ++i)
            {
                this.players[i].Hide();
            }

            // Counts other than 2, 3 or 4 leave every panel hidden. slots must hold at least
            // playersCount entries, and players needs four entries for the largest case.
            if (playersCount == 2)
            {
                this.players[0].Show();
                this.players[1].Show();
                this.players[0].SetInfo(Map.Mode.Custom, slots[0].GetPlayerInfo());
                this.players[1].SetInfo(Map.Mode.Custom, slots[1].GetPlayerInfo());
            }
            else if (playersCount == 3)
            {
                this.players[0].Show();
                this.players[1].Show();
                this.players[2].Show();
                this.players[0].SetInfo(Map.Mode.Custom, slots[0].GetPlayerInfo());
                this.players[1].SetInfo(Map.Mode.Custom, slots[1].GetPlayerInfo());
                this.players[2].SetInfo(Map.Mode.Custom, slots[2].GetPlayerInfo());
            }
            else if (playersCount == 4)
            {
                this.players[0].Show();
                this.players[1].Show();
                this.players[2].Show();
                this.players[3].Show();
                this.players[0].SetInfo(Map.Mode.Custom, slots[0].GetPlayerInfo());
                this.players[1].SetInfo(Map.Mode.Custom, slots[1].GetPlayerInfo());
                this.players[2].SetInfo(Map.Mode.Custom, slots[2].GetPlayerInfo());
                this.players[3].SetInfo(Map.Mode.Custom, slots[3].GetPlayerInfo());
            }
        }
    }
}
