/*
 * Declares no members; it only derives from LayoutWindowType.
 */
namespace BRINOLIO.UI.GameplayTutorial.Tutorial7Event1
{
    using UnityEngine.UI.Windows.Types;

    public class Tutorial7Event1ScreenBase : LayoutWindowType
    {}
}
