/*
 * Empty marker class for the start of a battle.
 */
using BRINOLIO.Gameplay;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay
{
    public class BattleStartEvent : IBattleStartEvent, IManualEvent
    {
    }
}
