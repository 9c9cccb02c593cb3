/*
 * Empty mobile-container base that the shop confirmation screen derives from.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Mobile.ShopConfirmation
{
    public class ShopConfirmationScreenBase : MobileContainer
    {
    }
}
