/*
 * Hero tab page: shows the hero's title and description from its info and ignores the skill slot
 * index.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Craft.Craft.Components {
    public class TabContentHeroComponent : TabContentComponent {
        #region components
        public TextComponent caption;
        public TextComponent description;
        #endregion

        #region base calls
        public override void SetInfo(IProfile profile, ProfileHero profileHero, int skillSlotIndex) {
            base.SetInfo(profile, profileHero, skillSlotIndex);

            var heroInfo = profileHero.info;
            caption.SetText(heroInfo.title);
            description.SetText(heroInfo.description);
        }
        #endregion
    }
}
