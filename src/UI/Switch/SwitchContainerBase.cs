/*
 * Adds no members and behaves exactly like the Container base class.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Switch {
    public class SwitchContainerBase : Container {

    }

}
