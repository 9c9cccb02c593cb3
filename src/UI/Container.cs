/*
 * Layout window type that adds two offline-mode flags, for entering and for exiting.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.UI
{
    public class Container : ContainerBase
    {
        public bool supportOfflineModeToEnter;
        public bool supportOfflineModeToExit;
    }
}
