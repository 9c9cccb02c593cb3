using UnityEngine.EventSystems;

namespace BRINOLIO.Gameplay.Modules.Input
{
    /// <summary>
    /// A scene object that takes the battle input's pointer down with the button used.
    /// </summary>
    public interface IPointerDown
    {
        void OnPointerDown(PointerEventData.InputButton button);
    }
}
