/*
 * Console commands that change rendering quality and screen resolution by passing their arguments
 * straight to Unity's QualitySettings and Screen APIs; each command returns an empty string.
 */
using System;
using BRINOLIO.Managers.Console;
using BRINOLIO.UI.Gameplay;
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    public class Quality : SubModuleBase
    {
        [Executable]
        [Help("Setup quality index")]
        public string Index(int value)
        {
            QualitySettings.SetQualityLevel(value);
            return string.Empty;
        }

        [Executable]
        [Help("Setup resolution")]
        public string Resolution(int width, int height, bool fullscreen)
        {
            Screen.SetResolution(width, height, fullscreen);
            return string.Empty;
        }
        [Executable]
        [Help("Setup resolution")]
        public string Resolution(int width, int height, bool fullscreen, int fps)
        {
            // The fourth argument is the preferred refresh rate, which the three-argument overload
            // leaves to Unity's default.
            Screen.SetResolution(width, height, fullscreen, fps);
            return string.Empty;
        }
    }
}
