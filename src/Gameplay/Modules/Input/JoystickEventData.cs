/*
 * Carries one joystick event as pointer event data, adding an action, a mode, an action type and
 * the input source. Assigning action or mode also raises useAction or useMode.
 * JoystickInputModule.GetJoystickEventData clears both flags whenever it reuses the instance.
 */
using BRINOLIO.Database.Input;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRINOLIO.Gameplay.Modules.Input
{
    public class JoystickEventData : PointerEventData
    {
        public bool useAction;
        private BRINOLIO.Database.Input.Action _action;

        public bool useMode;
        private BRINOLIO.Database.Input.Mode _mode;

        public JoystickActionType actionType;

        public BRINOLIO.Database.Input.InputSource inputSource;

	    public JoystickEventData(EventSystem eventSystem) : base(eventSystem)
	    {
	    }

        public BRINOLIO.Database.Input.Action action
        {
            get { return _action; }
            set
            {
                _action = value;
                useAction = true;
            }
        }

        public BRINOLIO.Database.Input.Mode mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                useMode = true;
            }
        }
    }
}
