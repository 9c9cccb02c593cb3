/*
 * Lists a profile's shop offers: gold items, chest items and cards.
 */
namespace BRINOLIO.Managers.SocialPlatforms {
    public interface IProfileShop {

        ProfileShop.GoldItem[] GetGoldItems();

        ProfileShop.ChestItem[] GetChestItems();

        ProfileShop.CardItem[] GetCards();

    } // IProfileShop

}
