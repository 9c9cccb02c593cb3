/*
 * Profile block showing a player's current and best league, each with a place and a rating.
 * SetInfo looks up both leagues by index, fills the fields, and points the show-more button at the
 * leagues popup for the current league and this profile.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Managers;
using BRINOLIO.Database;
using BRINOLIO.UI.Menu.MultiplayerLeaguesPopup;

namespace BRINOLIO.Menu.ProfilePopup.Components {

    public class LeagueBlockComponent : BlockComponentBase {

        public TextComponent header;

        public ImageComponent currentLeagueIcon; 
        public TextComponent currentLeaguePlace; 
        public TextComponent currentLeagueRating; 
        
        public ImageComponent bestLeagueIcon; 
        public TextComponent bestLeaguePlace; 
        public TextComponent bestLeagueRating; 

        /// <summary>
        /// Returning false keeps the base from installing its tab-switching action, so the callback
        /// set in SetInfo is the only one.
        /// </summary>
        public override bool IsShowMoreDefault() {
            
            return false;

        }

        public override void SetInfo(Managers.SocialPlatforms.IProfile profile) {
            
            base.SetInfo(profile);

            var currentLeagueInfo = LeaguesManager.GetLeagueByIndex(profile.leagueIndex);
            var bestLeagueInfo = LeaguesManager.GetLeagueByIndex(profile.bestLeagueIndex);

            this.header.SetText(currentLeagueInfo.title);
            this.currentLeagueIcon.SetImage(currentLeagueInfo.GetIcon(IconSize.Normal));
            
            // A zero place or rating is shown as a hyphen instead of the number; the same rule
            // holds for all four values.
            if (profile.leaguePlace != 0) {

                this.currentLeaguePlace.SetValue(profile.leaguePlace);

            } else {

                this.currentLeaguePlace.SetHyphenSymbol();

            }

            if (profile.leagueRating != 0) {

                this.currentLeagueRating.SetValue(profile.leagueRating);

            } else {

                this.currentLeagueRating.SetHyphenSymbol();

            }

            if (profile.bestLeaguePlace != 0) {

                this.bestLeaguePlace.SetValue(profile.bestLeaguePlace);

            } else {

                this.bestLeaguePlace.SetHyphenSymbol();

            }

            if (profile.bestLeagueRating != 0) {

                this.bestLeagueRating.SetValue(profile.bestLeagueRating);

            } else {

                this.bestLeagueRating.SetHyphenSymbol();

            }
            
            // The best league uses the small icon, while the current league uses the normal one.
            this.bestLeagueIcon.SetImage(bestLeagueInfo.GetIcon(IconSize.Small));

            // This is set on every SetInfo call, so the popup opens for the league and user of the
            // most recent profile.
            this.SetShowMoreCallback(() => {

                WindowSystem.Show<MultiplayerLeaguesPopupScreen>(screen => screen.OnParametersPass(currentLeagueInfo, profile.serverUserId));

            });

        }

    }

}
