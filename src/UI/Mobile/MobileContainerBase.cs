/*
 * Derives from Container and adds no members; MobileContainer builds on it.
 */
using UnityEngine;

namespace BRINOLIO.UI.Mobile
{
    public class MobileContainerBase : Container
    {
    }
}
