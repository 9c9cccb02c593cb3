/*
 * Tip window type that writes an award's title and description into its two required text
 * components when parameters are passed.
 */
using UnityEngine;
using BRINOLIO.Database;

namespace UnityEngine.UI.Windows.Types
{
    public class AwardTipWindowType : UnityEngine.UI.Windows.Types.TipWindowType
    {
        [Header("Required")]
        public UnityEngine.UI.Windows.Components.TextComponent title;
        public UnityEngine.UI.Windows.Components.TextComponent description;

        public void OnParametersPass(AwardInfo awardInfo)
        {
            this.title.SetText(awardInfo.title);
            this.description.SetText(awardInfo.description);
        }
    }
}
