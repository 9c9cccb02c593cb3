/*
 * Abstract base that adds nothing to SkillModificatorInfoBase.
 */
using System;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	[Serializable]
	public abstract class SkillPlaceHolderModificatorInfoBase : SkillModificatorInfoBase
	{
	}
}
