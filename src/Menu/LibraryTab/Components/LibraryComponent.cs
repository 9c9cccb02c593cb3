/*
 * Swaps which content panel is visible as tabs are picked. OnInit resolves the tabs through the
 * linker and registers OnTabSelect, and each show selects tab 0. OnTabSelect hides the previous
 * tab's panel and resets that tab's state, then marks the new tab and shows the panel at its main
 * index.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using UnityEngine.UI.Windows.Plugins.Flow;

namespace BRINOLIO.Menu.LibraryTab.Components {
    using BRINOLIO.UI.Menu.TopMenu.Components;

    public class LibraryComponent : WindowComponent {
        
        public LinkerComponent tabsLinker;
        
        private TabsComponent tabs;
        
        public WindowComponent[] content;
        
        /// <summary>
        /// Index into content of the tab now shown. It starts at -1, so the first selection has no
        /// previous panel to hide.
        /// </summary>
        private int lastIndex = -1;
    
        public override void OnInit() {
            
            base.OnInit();
            
            this.tabsLinker.Get(ref this.tabs);
            
            this.tabs.SetCallback(this.OnTabSelect);
            
        }

        public override void OnShowBegin() {
            
            base.OnShowBegin();
            
            // The selection goes back to the first tab on every show, not to the tab that was open
            // last.
            this.tabs.Select(0);
            
        }

        private void OnTabSelect(int mainIndex, int subIndex) {
            
            if (this.lastIndex >= 0) {
                this.content[this.lastIndex].Hide(AppearanceParameters.Default().ReplaceForced(true).ReplaceManual(true));
                this.tabs.SetIndexState(this.lastIndex, -1, true, false);
            }

            this.lastIndex = mainIndex;
            // mainIndex must be a valid index into content. subIndex only reaches the tab state
            // and never chooses a panel.
            this.tabs.SetIndexState(this.lastIndex, subIndex, false, false);
            this.content[this.lastIndex].Show(AppearanceParameters.Default().ReplaceForced(true).ReplaceResetAnimation(true).ReplaceManual(true));
            
        }
        
    }

}
