/*
 * Inspector settings shared by skill modifiers that act on map points: aura color, named attribute
 * changes applied on activation and deactivation, automatic point selection, and whether a point
 * or another modification may destroy the effect.
 */
using System;
using BRINOLIO.Database.Skills;
using UnityEngine;
using UnityEngine.UI.Windows.Localization;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	[Serializable]
	public abstract class SkillPointModificatorInfoBase : SkillModificatorInfoBase
	{
		[Header("Aura")]
		public bool useAura;
		public Color auraColor;

		[Header("Animations")]
		public AnimationParams[] animationsOnActivation;
		public AnimationParams[] animationsOnDeactivation;

		[Header("Selection")]
		public bool autoselectPoints;

		[Header("Disabling")]
		public bool cantBeDestroyedByPoint;
		public bool cantBeDestroyedByModification;

		[Serializable]
		public class AnimationParams
		{
			public string attributeName;
			public int attributeValue;
			public string restoreAttributeName;
		}
	}
}
