/*
 * Draws one hero as a button in a hero list, using the catalog item's icon and title. It also
 * shows a free badge and applies a grayscale material to heroes the user hasn't bought. Init
 * stores the catalog item and the profile entry and renders them, and UpdateInfo can be called
 * again after either changes.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Character.Chooser
{
    public class HeroSmallImageComponent : ButtonComponent
    {
        [Header("Hero")]
        public GameObject freeBadge;

        private HeroesManager.HeroItem heroItem;
        private ProfileHero userHeroItem;

        public void Init(HeroesManager.HeroItem heroItem, ProfileHero userHeroItem)
        {
            this.heroItem = heroItem;
            this.userHeroItem = userHeroItem;

            this.UpdateInfo();
        }

        public void UpdateInfo()
        {
            bool available = true;

            if ( this.heroItem != null && this.heroItem.info != null )
            {
                this.SetImage(this.heroItem.info.GetIcon(Database.IconSize.Normal));
                this.SetText( this.heroItem.info.title );
            }
            else
            {
                // With no hero info, only the text is cleared and any earlier image stays.
                this.SetText( string.Empty );
            }

            // The badge needs hero info, an entry that is missing or not bought, and
            // canPlayForFree equal to true, because available is always true.
            this.freeBadge.SetActive( this.heroItem != null && this.heroItem.info != null && (this.userHeroItem == null || !this.userHeroItem.bought) && this.heroItem.canPlayForFree == available);

            bool isUserOwns = this.userHeroItem != null && this.userHeroItem.bought;
            Material mat = DatabaseManager.GetGrayscale();
            // A null material leaves owned heroes in full color.
            this.SetMaterial( isUserOwns ? null : mat );
        }

        public ProfileHero GetUserHeroItem()
        {
            return this.userHeroItem;
        }

        public HeroesManager.HeroItem GetHeroItem()
        {
            return this.heroItem;
        }
    }
}
