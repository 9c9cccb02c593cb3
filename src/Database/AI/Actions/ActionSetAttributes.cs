/*
 * Switches the attack, defense, relocation and upgrade flags on each AI owned by an enemy of the
 * local player. Each field has three states: Nothing leaves the flag as it is, while Enable and
 * Disable write true or false.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionSetAttributes : ActionInfoBase
	{
		public AttributeAction attack;
		public AttributeAction defense;
		/// <summary>
		/// Drives the AI's enableRelocation flag.
		/// </summary>
		public AttributeAction support;
		public AttributeAction upgrades;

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
				// For example, attack set to Disable and defense set to Nothing make enableAttack
				// false and leave enableDefense unchanged.
				if (this.attack != AttributeAction.Nothing)
					ai.enableAttack = this.attack == AttributeAction.Enable;
				if (this.defense != AttributeAction.Nothing)
					ai.enableDefense = this.defense == AttributeAction.Enable;
				if (this.support != AttributeAction.Nothing)
					ai.enableRelocation = this.support == AttributeAction.Enable;
				if (this.upgrades != AttributeAction.Nothing)
					ai.enableUpgrade = this.upgrades == AttributeAction.Enable;
			}
		}
	}
}
