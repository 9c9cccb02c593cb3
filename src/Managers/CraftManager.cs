/*
 * Loads crafting and chest tables from the server at start-up and answers lookups on them through
 * static accessors. InitializeLate creates a Service, requests craft data and yields each frame
 * until it arrives, then does the same for chest data, so the two requests run one after the other
 * before base initialization. Service copies each transfer object into its own Item or Chest array
 * and searches it linearly. The static methods all read the singleton instance, so they depend on
 * InitializeLate having finished.
 */
using System;
using System.Collections;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.ServerApi;
using UnityEngine;

namespace BRINOLIO.Managers
{
	public class CraftManager : BaseManager<CraftManager>
	{
		[Serializable]
		public class Service
		{
			[Serializable]
			public class Item
			{
				public int heroLevel;
				public int cards;
				public int gold;
				public int exp;
			}

			[Serializable]
			public class Chest
			{
				[Serializable]
				public class Range
				{
					public int min;
					public int max;

					public Range ( int min, int max )
					{
						this.min = min;
						this.max = max;
					}
				}

				public int clientId;

				public Range gold;
				public Range cards;
			}

			private Item[]  heroes;
			private Chest[] chests;

			public void Init ()
			{
			}

			/// <summary>
			/// Replaces the hero table with one Item per server entry, in server order, copying
			/// level, cards, gold and exp; an empty server array gives an empty table.
			/// </summary>
			public void SetInfo( CraftDataTO data )
			{
				heroes = new Item[ data.heroes.Length ];
				for ( int i = 0; i < heroes.Length; ++i )
				{
					var item = new Item();
					var sourceItem = data.heroes[i];
					item.heroLevel = sourceItem.level;
					item.cards = sourceItem.cards;
					item.gold = sourceItem.gold;
					item.exp = sourceItem.exp;

					heroes[i] = item;
				}
			}

			/// <summary>
			/// Replaces the chest table the same way, building fresh Range objects from the server
			/// min and max pairs.
			/// </summary>
			public void SetInfo( ChestDataTO data )
			{
				chests = new Chest[ data.chests.Length ];
				for ( int i = 0; i < chests.Length; ++i )
				{
					var chest = new Chest();
					var sourceChest = data.chests[i];
					chest.clientId = sourceChest.id;
					chest.gold = new Chest.Range( sourceChest.gold.min, sourceChest.gold.max );
					chest.cards = new Chest.Range( sourceChest.cards.min, sourceChest.cards.max );

					chests[i] = chest;
				}
			}

			/// <summary>
			/// Returns the gold Range of the first chest whose clientId matches, or null when none
			/// does, so callers must handle null.
			/// </summary>
			public Chest.Range GetChestGoldRange( int clientId )
			{
				var chest = chests.FirstOrDefault( x => x.clientId == clientId );
				if ( chest != null )
					return chest.gold;
				return null;
			}

			public Chest.Range GetChestCardsRange( int clientId )
			{
				var chest = chests.FirstOrDefault( x => x.clientId == clientId );
				if ( chest != null )
					return chest.cards;
				return null;
			}

			/// <summary>
			/// Returns the cards cost of the first entry with exactly this level; with two entries
			/// for level 3 the earlier one wins, and an unknown level gives 0.
			/// </summary>
			public int GetCardsCost( int heroLevel )
			{
				var item = heroes.FirstOrDefault( x => x.heroLevel == heroLevel );
				if ( item != null )
					return item.cards;
				return 0;
			}

			public int GetGoldCost( int heroLevel )
			{
				var item = heroes.FirstOrDefault( x => x.heroLevel == heroLevel );
				if ( item != null )
					return item.gold;
				return 0;
			}

			public int GetExp( int heroLevel )
			{
				var item = heroes.FirstOrDefault( x => x.heroLevel == heroLevel );
				if ( item != null )
					return item.exp;
				return 0;
			}
		}

		public Service service;

		private float convertSecondsToGemsRate;
		private float videoSeconds;
		private int chargeInGems;

		public override IEnumerator InitializeLate ( Action callback )
		{
			service = new Service();
			service.Init();

			var loaded = false;
			// Only a successful response sets loaded, so after an error the loop below keeps
			// yielding every frame and initialization does not go on.
			NetworkManager.GetCraftInfo( ( response ) =>
			{
				if ( !response.WithError() )
				{
					service.SetInfo( response.data );
					loaded = true;
				}
				else
				{
					Debug.LogError( response.error.text );
					GameManager.RaiseError( response );
				}
			} );

			while ( !loaded )
				yield return null;

			// The flag is reused for the second request, which is sent only after the craft data
			// has arrived.
			loaded = false;
			NetworkManager.GetChestData( ( response ) =>
			{
				if ( !response.WithError() )
				{
					service.SetInfo( response.data );
					videoSeconds = response.data.videoSeconds;
					convertSecondsToGemsRate = response.data.gemSeconds;
					chargeInGems = response.data.chargeInGems;
					loaded = true;
				}
				else
				{
					Debug.LogError( response.error.text );
					GameManager.RaiseError( response );
				}
			} );

			while ( !loaded )
				yield return null;

			yield return base.InitializeLate( callback );
		}

		public static Service.Chest.Range GetChestGoldRange( int clientId )
		{
			return instance.service.GetChestGoldRange( clientId );
		}

		public static Service.Chest.Range GetChestCardsRange( int clientId )
		{
			return instance.service.GetChestCardsRange( clientId );
		}

		public static int GetCardsCost( int heroLevel )
		{
			return instance.service.GetCardsCost( heroLevel );
		}

		public static int GetGoldCost( int heroLevel )
		{
			return instance.service.GetGoldCost( heroLevel );
		}

		public static int GetExp( int heroLevel )
		{
			return instance.service.GetExp( heroLevel );
		}

		public static int GetGemsPerCharge()
		{
			return instance.chargeInGems;
		}

		public static float GetVideoSeconds()
		{
			return instance.videoSeconds;
		}

		public static float GetCovertSecondsToGemsRate()
		{
			return instance.convertSecondsToGemsRate;
		}
	}
}
