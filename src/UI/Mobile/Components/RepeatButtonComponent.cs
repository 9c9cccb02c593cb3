/*
 * A plain ButtonComponent subclass with no members; LeaguesScreen uses it as its retry button.
 */
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.Components {
    public class RepeatButtonComponent : ButtonComponent { }
}
