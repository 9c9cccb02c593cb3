using UnityEngine.UI.Windows;

namespace BRINOLIO.UI.BattlePreparing
{
    /// <summary>
    /// Common base type for the screens shown while a battle is being prepared.
    /// </summary>
    public class BattlePreparingContainer : BattlePreparingContainerBase
    {
    }

    public class BattlePreparingContainerBase : Container
    {
    }
}
