/*
 * Serializable set of layouts with a selected index; ApplyOrientationIndex stores any index
 * unchecked, and GetCurrentLayout makes up for that by falling back to the first layout.
 */
using System;
using UnityEngine;

namespace UnityEngine.UI.Windows.Types {
    [Serializable]
    public class Layouts {

        public string[] types;
        public Layout[] layouts;
        public int currentLayoutIndex;
        
        public Layouts() {

        }
        
        public Layout GetCurrentLayout() {

            if (this.layouts == null || this.layouts.Length == 0) {

                return null;

            }

            // An out-of-range index, e.g. 3 with two layouts, returns layouts[0] instead of
            // throwing.
            if (this.currentLayoutIndex < 0 || this.currentLayoutIndex >= this.layouts.Length) {

                return this.layouts[0];

            }

            return this.layouts[this.currentLayoutIndex];

        }

        public Boolean IsSupported() {

            // Supported when either of the first two slots exists and is enabled.
            return this.IsValid(0) == true || this.IsValid(1) == true;

        }

        public Boolean IsValid(Int32 index) {

            if (index < 0 || index >= this.layouts.Length) return false;

            return this.layouts[index].enabled;

        }

        public void ApplyOrientationIndex(Int32 index) {

            this.currentLayoutIndex = index;

        }

    }

}
