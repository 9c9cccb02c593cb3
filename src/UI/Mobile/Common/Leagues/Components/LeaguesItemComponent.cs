/*
 * List entry for one league. It shows the league's icon at the configured size, its from and to
 * values, and a selected marker.
 */
using BRINOLIO.Database;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Common.Leagues.Components
{
    public class LeaguesItemComponent : ButtonComponent
    {
        public ImageComponent icon;
        public TextComponent fromValue;
        public TextComponent toValue;
        public WindowComponent selectedContainer;
        
        /// <summary>
        /// The icon size passed to GetIcon defaults to Normal and can be changed per item.
        /// </summary>
        public IconSize iconSize = IconSize.Normal;

        public void SetInfo(LeagueInfo info, bool selected)
        {
            this.icon.SetImage(info.GetIcon(this.iconSize));
            this.fromValue.SetValue(info.fromValue.Get());
            this.toValue.SetValue(info.toValue.Get());
            this.selectedContainer.ShowHide(selected);
            // showOnStart keeps the league's list visibility, so the owning list can apply it
            // again after setting up the item.
            this.showOnStart = info.visibleInList;
            ShowHide(showOnStart);
        }
    }
}
