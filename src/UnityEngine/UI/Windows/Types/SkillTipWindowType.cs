/*
 * Fills a tip window with one hero skill. OnParametersPass stores the chosen skill entry and its
 * data, and OnShowBegin later pushes icon, title, description and upgrade rows into the
 * components.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Attributes;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Utilities;
using UnityEngine.UI.Windows.Components;

namespace UnityEngine.UI.Windows.Types {
	public class SkillTipWindowType : TipWindowType {
		[Header("Required")]
		public ImageComponent icon;
		public TextComponent title;
		public TextComponent description;
		public ListComponent table;

		private BRINOLIO.Database.HeroSlotSkillInfo skillItem;
		private BRINOLIO.Database.EnergySkills.SkillData skillData;

		/// <summary>
		/// Must run before OnShowBegin, which reads both fields; skillIndex must be a valid index
		/// into heroInfo.skills.
		/// </summary>
		public void OnParametersPass(BRINOLIO.Database.HeroInfo heroInfo, int skillIndex) {
			this.skillItem = heroInfo.skills[skillIndex];
			this.skillData = this.skillItem.GetSkill();
		}

		public override void OnShowBegin() {
			base.OnShowBegin();
			this.icon.SetImage(this.skillData.GetIcon(BRINOLIO.Database.IconSize.Normal));
			this.title.SetText(this.skillData.title);
			this.description.SetText(this.skillData.description);
			this.table.SetItems<BRINOLIO.UI.Mobile.Craft.Craft.Components.SkillParameterItemComponent>(this.skillItem.upgradeDescriptions.Length, (item, index) => {
				// One row per upgrade description; the third argument is true for even rows, so
				// rows 0 and 2 get true and rows 1 and 3 get false.
				item.SetInfo(this.skillItem.upgradeDescriptions[index], null, index % 2 == 0);
			});
		}
	}
}
