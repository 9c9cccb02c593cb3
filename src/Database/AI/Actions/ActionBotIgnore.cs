/*
 * Hands the configured ignorePoints array to SetBotIgnorePoints on each AI owned by an enemy of
 * the local player, skipping every other AI.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionBotIgnore : ActionInfoBase
	{
		[Header("Ignore points attributes")]
		public int[] ignorePoints;

		public override void UseAction(TriggerItem triggerItem)
		{
			Player me = Battle.current.players.me;
			var aiList = Battle.current.ai.list;
			for (int i = 0; i < aiList.Count; i++)
			{
				AIBase ai = aiList[i];
				if (!Battle.current.players.CompareMyRelations(me, ai.GetOwner(),
					PlayersModule.PlayersFilter.Enemies))
					continue;
				ai.SetBotIgnorePoints(ignorePoints);
			}
		}
	}
}
