/*
 * Loads all race records once during late initialization and answers random and by-id lookups from
 * that cached array on the singleton.
 */
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using System.Collections;
using System;
using UnityEngine;

namespace BRINOLIO.Managers
{
	public class RacesManager : BaseManager<RacesManager>
	{
		private RaceInfo[] races;
		
		public override IEnumerator InitializeLate(Action callback)
		{
			this.races = DatabaseManager.GetFiltered<RaceInfo>(null);
			return base.InitializeLate(callback);
		}

		public static RaceInfo GetRandomRace()
		{
			// Unity's integer Range excludes the maximum, so any index in the array can be picked;
			// this expects InitializeLate to have filled races first.
			var index = UnityEngine.Random.Range(0, RacesManager.instance.races.Length);
			return RacesManager.instance.races[index];
		}

		public static RaceInfo GetInfo(int clientId)
		{
			// Returns null when no race has this clientId.
			return RacesManager.instance.races.FirstOrDefault(item => item.clientId == clientId);
		}
	}
}
