using System;
using System.Collections;
using System.Linq;
using BRINOLIO.Database.Managers;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// The social networks from the database, loaded in the late phase, for the profile's links.
    /// </summary>
    public class SocialsManager : BaseManager<SocialsManager>
    {
        private SocialInfo[] items;

        public override IEnumerator InitializeLate(Action callback)
        {
            this.items = DatabaseManager.GetFiltered<SocialInfo>();

            return base.InitializeLate(callback);
        }

        public static SocialInfo[] GetItems()
        {
            return instance.items;
        }

        /// <summary>
        /// Null when no network has this id.
        /// </summary>
        public static SocialInfo GetItemById(int networkId)
        {
            return instance.items.FirstOrDefault(x => x.networkId == networkId);
        }
    }
}
