/*
 * Empty class chain placing the craft screens on MobileContainer; CraftScreenBase,
 * HeroUpgradedScreenBase and OpenChestScreenBase all derive from CraftContainer.
 */
namespace BRINOLIO.UI.Mobile.Craft {

    using UnityEngine.UI.Windows;
    using UnityEngine.UI.Windows.Plugins.Localization;

    public class CraftContainer : CraftContainerBase {
        
    }

    public class CraftContainerBase : MobileContainer {

    }

}
