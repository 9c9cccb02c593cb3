/*
 * Switches between content panels with a tab bar. Selecting main tab N hides the previously shown
 * panel, resets that tab's state, marks tab N and shows content[N].
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI.Menu.TopMenu.Components;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Menu.Components
{
	public class HeroesPanelComponent : WindowComponent
	{
		public LinkerComponent tabsLinker;

		private TabsComponent tabs;

		public LinkerComponent[] content;

		private HeroInfo heroInfo;

		private int lastIndex = -1;

		public override void OnInit()
		{
			base.OnInit();
			this.tabsLinker.Get(out this.tabs);
			this.tabs.SetCallback(this.OnTabSelect);
		}

		private void OnTabSelect(int mainIndex, int subIndex)
		{
			// lastIndex starts at -1, so the first selection has nothing to hide. content needs an
			// entry for every main tab index the bar can send.
			if (this.lastIndex >= 0)
			{
				this.content[this.lastIndex].Hide(AppearanceParameters.Default().ReplaceForced(true).ReplaceManual(true));
				this.tabs.SetIndexState(this.lastIndex, -1, state: true, sendOnClickAfter: false);
			}
			this.lastIndex = mainIndex;

			this.tabs.SetIndexState(this.lastIndex, subIndex, state: false, sendOnClickAfter: false);
			this.content[this.lastIndex].Show(AppearanceParameters.Default().ReplaceForced(true).ReplaceResetAnimation(true).ReplaceManual(true));
		}

	}
}
