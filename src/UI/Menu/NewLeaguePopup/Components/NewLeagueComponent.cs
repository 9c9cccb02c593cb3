/*
 * Fills one league popup entry: SetInfo puts the league's large icon in the image component and
 * its title in the caption text component.
 */
namespace BRINOLIO.UI.Menu.NewLeaguePopup.Components
{
    using BRINOLIO.Database;
    using System;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;

    public class NewLeagueComponent : WindowComponent
    {
        public ImageComponent icon;
        public TextComponent caption;

        public void SetInfo(LeagueInfo info)
        {
            this.icon.SetImage(info.GetIcon(IconSize.Large), (Action)null, (Action)null, (Action)null);
            this.caption.SetText(info.title, new object[0]);
        }
    }
}
