/*
 * Base for input database items that are tied to a platform bit mask.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database.Input {
    public class InputPlatformInfo<T> : DatabaseItem<T> 
    where T : DatabaseItemBase {

        [BitMask(typeof(Platform))]
        public Platform platforms;

        public bool IsValid(Platform platform) {
            // Returns true when the two masks share any flag, so a zero platform never matches.
            return ((this.platforms & platform) != 0);
        }

    }
}
