/*
 * Hero tile that decides whether a hero is opened and, from that, shows the icon, a locked or
 * content state, a level badge and per-card readiness markers. SetInfo returns the opened state so
 * callers can act on it.
 */
namespace BRINOLIO.UI.Mobile.MainMenu.Components.Heroes {

    using BRINOLIO.Database;
    using BRINOLIO.Managers;
    using BRINOLIO.Managers.SocialPlatforms;
    using BRINOLIO.UI.Menu.Components;
    using BRINOLIO.UI.Mobile.MainMenu.Components.MpRating;
    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Components;

    public class HeroItemComponent : ButtonComponent {

        public WindowComponent contentContainer;
        public WindowComponent lockedContainer;

        public ImageComponent[] cardsActive;

        public LinkerComponent heroLevelLinker;
        HeroLevelComponent heroLevel;

		public IconSize iconSize = IconSize.Normal;

		public virtual bool SetInfo(IProfile profile, HeroesManager.HeroItem heroItem, bool alwaysOpened = false) {

			const bool enabled = true;
            var profileHero = profile.GetHeroItem(heroItem.info);
            // Opened when forced by alwaysOpened, when the hero is free to play, or when the
            // profile owns it and it can be played.
            var isOpened = (alwaysOpened == false ? heroItem.canPlayForFree || (profileHero != null && profileHero.CanPlay() == enabled) : true);
			this.SetImage(heroItem.info.GetIcon(this.iconSize));

            if (this.contentContainer != null) this.contentContainer.ShowHide(isOpened);
            if (this.lockedContainer != null) this.lockedContainer.ShowHide(isOpened == false);
            
            if (this.heroLevelLinker != null) {

                // The level component is resolved through the linker and cached in the field.
                this.heroLevelLinker.Get(ref this.heroLevel);
                this.heroLevelLinker.ShowHide(isOpened);

            }

            if (this.heroLevel != null) {
                
                if (isOpened) {

                    var isUpgradeAvailable = profileHero != null && profileHero.IsUpgradeAvailable();
					this.heroLevel.SetInfo(heroItem.info, profileHero == null ? 0 : profileHero.level, isUpgradeAvailable);

                }

            }

            for (int i = 0; i < this.cardsActive.Length; ++i) {

                var modelId = i;
                // Each marker index is used as a card model id; a marker shows when the owned
                // count of that card reaches the craft cost for the hero's level, for example 5
                // owned against a cost of 5.
                var count = profileHero != null ? profileHero.GetCardsCount(modelId) : 0;
                var cost = profileHero != null ? CraftManager.GetCardsCost(profileHero.level) : 0;
                this.cardsActive[i].ShowHide(profileHero != null && count >= cost);

			}

			return isOpened;

        }

    }
}
