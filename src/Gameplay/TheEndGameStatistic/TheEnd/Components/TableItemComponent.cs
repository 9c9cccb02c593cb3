/*
 * Fills one row of the results table and makes the row open that player's profile popup when
 * clicked. It resolves the rating and awards subcomponents through linkers and looks up league,
 * hero and flag data. The first column depends on the mode: King of the Hill shows the absolute
 * points, Domination shows a number only for position 1, and other modes show the position. The
 * local player's row gets myColor and hides the info icon. The awards image shows only for
 * winners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using static BRINOLIO.ServerApi.HistoryListTO;
using BRINOLIO.UI.Menu.ProfilePopup;
using BRINOLIO.UI.Menu.Components;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {

    public class TableItemComponent : ButtonComponent {

        public Color myColor;
        public Color otherColor;

        public LinkerComponent ratingLinker;

        public TextComponent number;
        public UserComponent user;
        public TextComponent level;
        public HeroComponent hero;
        public ImageComponent league;
        public ImageComponent flag;
        public LinkerComponent awardsLinker;

        public ImageComponent iconInfo;
        
        private ImageComponent awards;
        private ChangedTextComponent rating;

        public void SetInfo(int number, ModType modType, HistoryItem.Player historyPlayer) {

            this.ratingLinker.Get(ref this.rating);
            this.awardsLinker.Get(ref this.awards);

            // A negative league index is clamped to 0 in the history record itself before the
            // league lookup, so the passed object changes.
            if (historyPlayer.userInfo.leagueIndex < 0) historyPlayer.userInfo.leagueIndex = 0;
            
            // The row belongs to the local player when its user id equals the local profile's
            // server user id.
            var player = historyPlayer.userInfo.userId == SocialUtils.GetActive().GetLocalProfile().serverUserId;
            var league = LeaguesManager.GetLeagueByIndex(historyPlayer.userInfo.leagueIndex);
            var hero = HeroesManager.GetItem(historyPlayer.heroClientId);
            // The flag comes from the first database PlayerInfo whose color matches this player's
            // color.
            var playerInfo = DatabaseManager.GetFilteredFirst<PlayerInfo>(x => x.color == historyPlayer.playerInfo.GetColor());

            if (modType == ModType.KingOfTheHill) {
                
                var kingOfTheHillPoints = PlayerStatistic.Get(PlayerStatistic.Key.KingOfTheHillPoints, historyPlayer.values);
                this.number.SetValue((int)Mathf.Abs(kingOfTheHillPoints));
                
            } else if (modType == ModType.Domination) {

                // For example, position 1 shows 1, and positions 2 and later show a hyphen.
                if (number > 1) {
                    
                    this.number.SetHyphenSymbol();
                    
                } else {
                    
                    this.number.SetValue(number);
                }

            } else {
                
                this.number.SetValue(number);
            }
            
            this.user.SetInfo(historyPlayer.userInfo);
            this.level.SetValue(Math.GetLevelFromExperience(historyPlayer.userInfo.exp));
            this.hero.SetInfo(hero);
            this.league.SetImage(league.GetIcon(IconSize.Small));
            // The rating shows scoreTotal as the value and score as the change, so score decides
            // the arrow and its color.
            this.rating.SetInfo(historyPlayer.scoreTotal, historyPlayer.score);
            this.flag.SetImage(playerInfo.flag);

            this.SetColors(player == true ? this.myColor : this.otherColor);
            this.awards.ShowHide(historyPlayer.win == true);
            this.iconInfo.ShowHide(player == false);

            // The callback captures historyPlayer, so the popup receives this row's user id.
            this.SetCallback(() => {

                WindowSystem.Show<ProfilePopupScreen>(w => w.OnParametersPass(historyPlayer.userInfo.userId));
            });
        }
    }
}
