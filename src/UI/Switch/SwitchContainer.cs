/*
 * Adds no members and behaves exactly like SwitchContainerBase.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Switch {
    public class SwitchContainer : SwitchContainerBase {

    }

}
