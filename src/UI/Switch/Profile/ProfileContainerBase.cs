/*
 * Adds no members and behaves exactly like SwitchContainer.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.Switch.Profile {
    public class ProfileContainerBase : SwitchContainer {

    }

}
