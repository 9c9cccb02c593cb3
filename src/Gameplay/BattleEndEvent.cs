/*
 * Empty marker class for the end of a battle.
 */
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay
{
    public class BattleEndEvent : IBattleEndEvent, IManualEvent
    {
    }
}
