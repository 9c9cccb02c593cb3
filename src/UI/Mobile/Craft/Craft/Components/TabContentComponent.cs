/*
 * Base for craft tab pages; SetInfo does nothing here, and pages override it to fill themselves.
 */
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public abstract class TabContentComponent : WindowComponent {
        #region base calls
        public virtual void SetInfo(IProfile profile, ProfileHero profileHero, int skillSlotIndex) {
        }
        #endregion
    }
}
