/*
 * Screen that returns its flow function result three seconds after it has finished showing, so the
 * flow moves on without input.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Plugins.Localization;
using static BRINOLIO.Gameplay.Battle;
using static BRINOLIO.ServerApi.HistoryListTO;

namespace BRINOLIO.UI.Gameplay.TheEndGame.TheEndPlayer {

    public class TheEndPlayerScreen : TheEndPlayerScreenBase {

        public void OnParametersPass(Results results) {
            
        }

        public void OnParametersPass(HistoryItem historyItem) {
            
        }

        public override void OnInit() {

            base.OnInit();
        }

        public override void OnShowEnd() {

            base.OnShowEnd();
            
            // The wait starts at OnShowEnd, so the three seconds count from when showing has
            // finished.
            this.StartCoroutine(this.WaitAndFlow());
        }

        public IEnumerator WaitAndFlow() {

            yield return new WaitForSeconds(3f);
                
            // Returns with reusable left at false.
            this.FlowFunctionReturn();
        }
    }
}
