/*
 * Holds a map's player slots and the rule for combining a base list with an override list. Each
 * PlayerInfo carries team, race, hero, UI corner, bot data and one complexity entry per AI level,
 * and GetComplexityInfo picks the entry for a level. Merge walks the base list and substitutes the
 * override with the same clientId. MapBaseInfo.GetPlayers relies on Merge to build the final
 * player list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Managers;

namespace BRINOLIO.Database.Map
{
	public class MapPlayersModule : MapModuleBase
	{
        [Serializable]
        public class PlayerComplexityInfo
        {
            public AIComplexityInfo aiComplexityInfo;
            [ReadOnly("aiComplexityInfo")] public AIComplexity aiComplexity;
        }
        
		[Serializable]
		public class PlayerInfo
		{
            public BRINOLIO.Database.PlayerInfo player;
            public MapInfo.Team team;
            public bool botOnly;
            public BotFriendInfo botInfo;
            public RaceInfo race;
            public HeroInfo hero;
            public MapInfo.UICorner uiCorner;

            [UnityEngine.Header("AI")]
            public PlayerComplexityInfo easyComplexityInfo;
            public PlayerComplexityInfo normalComplexityInfo;
            public PlayerComplexityInfo hardComplexityInfo;
            public PlayerComplexityInfo expertComplexityInfo;

            public PlayerComplexityInfo GetComplexityInfo(AIComplexity complexity)
            {
	            switch (complexity)
	            {
		            case AIComplexity.Easy: return this.easyComplexityInfo;
		            case AIComplexity.Normal: return this.normalComplexityInfo;
		            case AIComplexity.Hard: return this.hardComplexityInfo;
		            case AIComplexity.Expert: return this.expertComplexityInfo;
	            }

	            // Any complexity other than the four named values gets one of the four entries at
	            // random; for example, Random.Range(0, 4) returning 2 picks hardComplexityInfo.
	            var arr = new PlayerComplexityInfo[]
	            {
		            this.easyComplexityInfo,
		            this.normalComplexityInfo,
		            this.hardComplexityInfo,
		            this.expertComplexityInfo,
	            };

	            return arr[UnityEngine.Random.Range(0, arr.Length)];
            }
		}
		
		public List<PlayerInfo> players = new List<PlayerInfo>();

		public MapPlayersModule()
		{
		}

		public List<PlayerInfo> GetList()
		{
			return this.players;
		}

		/// <summary>
		/// The result has exactly one entry per base player, in base order. An override whose
		/// clientId matches no base player is dropped, and when several match, the first one wins.
		/// Example: base [A1, B2] with overrides [B2', C3] gives [A1, B2'].
		/// </summary>
		public static List<PlayerInfo> Merge(List<PlayerInfo> basePlayers, List<PlayerInfo> playersOverride)
		{
			var list = new List<PlayerInfo>();
			
			foreach (var basePlayer in basePlayers)
			{
				var o = playersOverride.FirstOrDefault(x => x.player.clientId == basePlayer.player.clientId);
				if (o != null)
				{
					list.Add(o);
					continue;
				}

				list.Add(basePlayer);
			}
			
			return list;
		}
	}

}
