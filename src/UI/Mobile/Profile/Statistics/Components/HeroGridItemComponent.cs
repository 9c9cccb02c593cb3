/*
 * Grid cell for one hero: it shows the hero's icon at the configured size and, when given, a
 * container highlighting the selected hero.
 */
using BRINOLIO.Database;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Profile.Statistics.Components
{
    public class HeroGridItemComponent : ButtonComponent
    {
        
        public IconSize iconSize = IconSize.Normal;
        public WindowComponent selectedContainer;

        public virtual void SetInfo(IProfile profile, HeroesManager.HeroItem heroItem, bool selected)
        {
            bool visible = true;

            SetImage(heroItem.info.GetIcon(this.iconSize));

            // The selection container is optional. When it is absent, only the icon is updated.
            if (this.selectedContainer != null) this.selectedContainer.ShowHide(selected == visible);

        }

    }
}
