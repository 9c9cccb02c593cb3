/*
 * Resets chosen parts of the objectives of every AI whose owner passes the botType relation test
 * against the local player. The four booleans choose which parts ResetObjectives clears.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionBotReset : ActionInfoBase
	{
		[Header("Bot attributes")]
		public PlayersModule.PlayersFilter botType;
		public bool unitsCount = true;
		public bool sources = true;
		public bool targets = true;
		public bool ignorePoints = true;

		public override void UseAction(TriggerItem triggerItem)
		{
			Player me = Battle.current.players.me;
			var aiList = Battle.current.ai.list;
			for (int i = 0; i < aiList.Count; i++)
			{
				AIBase ai = aiList[i];
				if (!Battle.current.players.CompareMyRelations(me, ai.GetOwner(), this.botType))
					continue;
				ai.ResetObjectives(this.unitsCount, this.sources, this.targets, this.ignorePoints);
			}
		}
	}
}
