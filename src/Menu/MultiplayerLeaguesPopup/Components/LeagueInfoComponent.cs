/*
 * Fills a league summary panel. The caption, league name, highlight and large icon come from the
 * LeagueInfo, and the place and rating come from the optional user score. SetInfo rewrites every
 * field on each call, so it can be called again for another league.
 */
using BRINOLIO.Database;
using BRINOLIO.ServerApi;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Animations;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Flow;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Services;
using UnityEngine.UI.Windows.Plugins.Singleton;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Menu.MultiplayerLeaguesPopup.Components {
    using BRINOLIO.Menu.MultiplayerLeaguesPopup;

    public class LeagueInfoComponent : WindowComponent {

        public ImageComponent icon;
        public ImageComponent highlight;

        public TextComponent placeValue;
        public TextComponent ratingValue;

        public LocalizationKey keyLeagueCaption;
        public TextComponent leagueCaption;
        public TextComponent leagueName;

        public void SetInfo(LeagueInfo leagueInfo, BoardTO.UserScore score) {

            this.leagueCaption.SetText(this.keyLeagueCaption);
            this.leagueName.SetText(leagueInfo.titleWhere);
            this.highlight.SetImage(leagueInfo.highlight);
            this.icon.SetImage(leagueInfo.GetIcon(IconSize.Large));

            // Hyphens go in first, so a null score never leaves numbers from an earlier call on
            // screen.
            this.placeValue.SetHyphenSymbol();
            this.ratingValue.SetHyphenSymbol();

            if (score != null) {

                this.placeValue.SetValue(score.position);
                this.ratingValue.SetValue(score.score);

            }

        }

    }
}
