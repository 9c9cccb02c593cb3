/*
 * Manual window event that carries a single input key value.
 */
using BRINOLIO.Managers.Input;

namespace UnityEngine.UI.Windows.Modules {

    public class InputKeyManualEvent : IManualEvent {

        public BRINOLIO.Managers.Input.Manager.InputKey key;

    }

}
