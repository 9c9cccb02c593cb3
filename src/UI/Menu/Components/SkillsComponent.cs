/*
 * Fills a skill list for the hero given to SetInfo each time it is shown. The grid is aligned left
 * while shown and right while hiding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Database;
using BRINOLIO.UI.Components;
using System.Linq;
using BRINOLIO.UI.Character.Chooser;

namespace BRINOLIO.UI.Menu.Components
{
	public class SkillsComponent : ListComponent, IHeroInfoSet
	{
		public GridLayoutGroup gridLayoutGroup;

		private HeroInfo heroInfo;

		public void SetInfo(HeroInfo heroInfo)
		{
			this.heroInfo = heroInfo;
		}

		public override void OnHideBegin()
		{
			base.OnHideBegin();

			this.gridLayoutGroup.childAlignment = TextAnchor.MiddleRight;
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();

			this.gridLayoutGroup.childAlignment = TextAnchor.MiddleLeft;
			// Null skill entries are skipped, so skills [a, null, b] yield two items and index 1
			// maps to b. SetInfo must have run before the show.
			var skills = heroInfo.skills.Where(x => x != null).ToArray();
			this.SetItems<HeroSkillComponent>(skills.Length, (item, index) => 
			{
				item.SetInfo(skills[index].GetSkill(), true);
			});
		}
	}
}
