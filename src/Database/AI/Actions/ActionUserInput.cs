/*
 * Turns input permissions of the local player on or off: unit moving, upgrades, converting and
 * four skill slots. Each field has three states, so Nothing leaves that permission as it was.
 */
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.AI.Actions
{
	public class ActionUserInput : ActionInfoBase
	{
		public AttributeAction unitsMove;
		public AttributeAction upgrade;
		public AttributeAction convert;
		/// <summary>
		/// skill1 to skill4 map to the zero-based slots 0 to 3 in SetSkillAllowed.
		/// </summary>
		public AttributeAction skill1;
		public AttributeAction skill2;
		public AttributeAction skill3;
		public AttributeAction skill4;

		public override void UseAction(TriggerItem triggerItem)
		{
			Player me = Battle.current.players.me;
			if (this.unitsMove != AttributeAction.Nothing)
				me.enableUnitsMoving = this.unitsMove == AttributeAction.Enable;
			if (this.upgrade != AttributeAction.Nothing)
				me.enableUpgrades = this.upgrade == AttributeAction.Enable;
			if (this.convert != AttributeAction.Nothing)
				me.enableConvert = this.convert == AttributeAction.Enable;
			if (this.skill1 != AttributeAction.Nothing)
				me.SetSkillAllowed(0, this.skill1 == AttributeAction.Enable);
			if (this.skill2 != AttributeAction.Nothing)
				me.SetSkillAllowed(1, this.skill2 == AttributeAction.Enable);
			if (this.skill3 != AttributeAction.Nothing)
				me.SetSkillAllowed(2, this.skill3 == AttributeAction.Enable);
			if (this.skill4 != AttributeAction.Nothing)
				me.SetSkillAllowed(3, this.skill4 == AttributeAction.Enable);
		}
	}
}
