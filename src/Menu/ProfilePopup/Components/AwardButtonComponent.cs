/*
 * Button for one award tile: it shows the award icon, is enabled only when the award is opened,
 * and hands the stored award to the tip window when that window takes its parameters.
 */
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class AwardButtonComponent : ButtonWithTipComponent<AwardTipWindowType> {

        private AwardInfo awardInfo;

        public override void OnParametersPass(AwardTipWindowType window) {

            window.OnParametersPass(this.awardInfo);

        }

        public void SetInfo(AwardsInfo.Item itemInfo, bool opened) {

            this.awardInfo = itemInfo.award;
            this.SetEnabledState(opened);
            this.SetImage(itemInfo.award.GetIcon(IconSize.Normal));

        }

    }

}
