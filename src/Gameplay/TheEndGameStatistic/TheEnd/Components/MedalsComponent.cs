/*
 * Shows a fixed set of medal buttons set up in the inspector and fills them from a player's server
 * medals. SetInfo first resets every slot to disabled with empty text. Then, for each server
 * medal, it finds the first slot with the same id and writes that medal's experience into it.
 * Server medals with no matching slot are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.Gameplay;
using static BRINOLIO.ServerApi.HistoryListTO;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {
    
    public class MedalsComponent : WindowComponent {

        /// <summary>
        /// One slot: the medal id it stands for and a linker that resolves its tip button into the
        /// cached field on each Apply.
        /// </summary>
        [System.Serializable]
        public class Medal {

            public HistoryItem.Player.Medal.MedalId medalId;
            public LinkerComponent linker;
            
            private ButtonWithTipComponent button;

            public void Apply(LocalizationKey keyExp, HistoryItem.Player.Medal medal) {
                
                this.linker.Get(ref this.button);
                // A slot is enabled only when a medal is present and its exp is above zero. A
                // medal with 0 exp still gets its text but stays disabled.
                this.button.SetEnabledState(medal != null && medal.exp > 0);
                
                if (medal != null) {
                    
                    this.button.SetText(keyExp, medal.exp);
                    
                } else {
                    
                    this.button.SetText(string.Empty);
                }
            }
        }

        public Medal[] medals;
        public LocalizationKey keyExp;

        public void SetInfo(HistoryItem.Player player) {
            
            for (int i = 0; i < this.medals.Length; ++i) {
                
                this.medals[i].Apply(this.keyExp, null);
            }
            
            // A null medal list leaves all slots in their reset state.
            if (player.medals == null) return;

            for (int i = 0; i < player.medals.Length; ++i) {

                var serverMedal = player.medals[i];
                var id = serverMedal.GetId();
                for (int j = 0; j < this.medals.Length; ++j) {

                    if (this.medals[j].medalId == id) {
                        
                        this.medals[j].Apply(this.keyExp, serverMedal);
                        break;
                    }
                }
            }
        }
    }
}
