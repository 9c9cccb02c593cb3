/*
 * Declares five abstract profile operations: auth, binDataUpdate, buyHeroSkin, getProfile and
 * setHeroSkin. Each returns a TO, and all but getProfile take a single request TO.
 */
namespace BRINOLIO.ServerApi
{
    using UnityEngine;

    public abstract class ProfileService
    {
        protected ProfileService()
        {
        }

        public abstract AuthResponseTO auth(AuthTO authTO);
        public abstract ModelTO binDataUpdate(ClientDataTO binDataTO);
        public abstract ModelTO buyHeroSkin(BuySkinTO skinTO);
        public abstract ProfileResponseTO getProfile();
        public abstract ModelTO setHeroSkin(SetSkinTO skinTO);
    }
}
