/*
 * Sets or clears the isDisabled flag on each AI whose owner counts as an enemy of the local
 * player, using disableBot as the new value.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using UnityEngine;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionBotDisable : ActionInfoBase
	{
		[Header("Disable bot attributes")]
		public bool disableBot = true;

		public override void UseAction(TriggerItem triggerItem)
		{
			Player me = Battle.current.players.me;
			var aiList = Battle.current.ai.list;
			for (int i = 0; i < aiList.Count; i++)
			{
				AIBase ai = aiList[i];
				// Owners that the relation check does not report as enemies are left untouched.
				if (!Battle.current.players.CompareMyRelations(me, ai.GetOwner(),
					PlayersModule.PlayersFilter.Enemies))
					continue;
				ai.isDisabled = disableBot;
			}
		}
	}
}
