/*
 * Mirrors Unity log messages into the console screen, colored by type, and offers commands that
 * show the Unity logger's state, enable or disable it, and set its type filter. Mirroring starts
 * in OnStart, when the handler is attached to Application.logMessageReceived.
 */
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    public class Log : SubModuleBase
    {
        public override void OnStart(BRINOLIO.UI.EditorTools.Console.ConsoleScreen screen)
        {
            // The base call comes first so the screen is in place before log messages arrive.
            base.OnStart(screen);

            Application.logMessageReceived += this.OnLog;
        }

        public void OnLog(string condition, string stackTrace, LogType type)
        {
            // When the logger is disabled, messages are not mirrored to the screen either.
            var logger = Debug.logger;
            if (logger.logEnabled == false)
            {
                return;
            }

            // Plain logs stay white, errors and exceptions are red, and asserts and warnings are
            // yellow.
            string hex = "white";
            switch (type)
            {
                case LogType.Log: break;
                case LogType.Error:
                case LogType.Exception:
                {
                    hex = "red";
                    break;
                }
                case LogType.Assert:
                case LogType.Warning:
                {
                    hex = "yellow";
                    break;
                }
            }

            // Rich-text color tags wrap the message text.
            this.screen.AddLine(string.Format("<color={0}>{1}</color>", hex, condition), false);
            // The stack trace is added only for exceptions.
            if (type == LogType.Exception)
            {
                this.screen.AddLine(string.Format("<color={0}>{1}</color>", hex, stackTrace), false);
            }
        }

        [Executable, Help("Prints current log state")]
        public string State()
        {
            var logger = Debug.logger;
            // Prints "Disabled" when logging is off; otherwise prints the current filter type.
            this.screen.AddLine((logger.logEnabled == false) ? "Disabled" : string.Format("Status: {0}", logger.filterLogType), false);
            return string.Empty;
        }

        [Executable, Help("Enables Log")]
        public string Enable()
        {
            var logger = Debug.logger;
            logger.logEnabled = true;
            return string.Empty;
        }

        [Executable, Help("Disables Log")]
        public string Disable()
        {
            var logger = Debug.logger;
            logger.logEnabled = false;
            return string.Empty;
        }

        [Executable, Help("Filters Logs")]
        public string SetFilter(LogType filter)
        {
            var logger = Debug.logger;
            // The filter is passed straight to the Unity logger.
            logger.filterLogType = filter;
            return string.Empty;
        }
    }
}
