using System;
using System.Collections;
using System.Linq;
using BRINOLIO.Database.Managers;
using BRINOLIO.Database.Things;
using BRINOLIO.Managers.SocialPlatforms;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// The trophy types of the database, loaded in the late phase, and the trophies' pictures.
    /// </summary>
    public class ThingsManager : BaseManager<ThingsManager>
    {
        private ThingInfo[] items;

        public override IEnumerator InitializeLate(Action callback)
        {
            this.items = DatabaseManager.GetFiltered<ThingInfo>();

            return base.InitializeLate(callback);
        }

        /// <summary>
        /// The database entry of the trophy type the server names; null for an unknown type.
        /// </summary>
        public static ThingInfo GetInfoByType(string type)
        {
            return instance.items.FirstOrDefault(x => x.type == type);
        }

        /// <summary>
        /// Shows the trophy's picture: imagePath is the address mask of the pictures, with {0} for
        /// the trophy's icon number ({1}, if present, for its type). A web address is downloaded,
        /// any other path is read as a local file, as the news pictures are. Without a mask the
        /// image is left as it is.
        /// </summary>
        public static void SetImage(ImageComponent image, string imagePath, ProfileThings.ProfileThing thing)
        {
            if (string.IsNullOrEmpty(imagePath) == true) return;

            var path = string.Format(imagePath, thing.icon, thing.type);
            if (path.Contains("://") == true)
            {
                image.SetImage(ResourceAuto.CreateWebRequest(path));
            }
            else
            {
                image.SetImage(ResourceAuto.CreateStreamRequest(path));
            }
        }
    }
}
