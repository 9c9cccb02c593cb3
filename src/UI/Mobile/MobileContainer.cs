/*
 * Declares a concrete container type that adds no members to its base.
 */
using UnityEngine;

namespace BRINOLIO.UI.Mobile
{
    public class MobileContainer : MobileContainerBase
    {
        
    }
}
