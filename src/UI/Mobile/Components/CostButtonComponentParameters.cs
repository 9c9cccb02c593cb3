/*
 * Parameters type for CostButtonComponent; it adds nothing to the base button parameters.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Components {
    public class CostButtonComponentParameters : ButtonComponentParameters { }
}
