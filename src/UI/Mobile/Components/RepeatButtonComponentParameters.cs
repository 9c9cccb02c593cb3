/*
 * Parameters type for RepeatButtonComponent; it adds nothing to the base parameters.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Components {
    public class RepeatButtonComponentParameters : ButtonComponentParameters { }
}
