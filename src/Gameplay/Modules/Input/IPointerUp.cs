using UnityEngine.EventSystems;

namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// A scene object that takes the battle input's pointer up with the button used.
    /// </summary>
    public interface IPointerUp
    {
        void OnPointerUp(PointerEventData.InputButton button);
    }
}
