/*
 * Admin-only console command, aliased as sets, that prints every resolution the display reports
 * through Unity's Screen.resolutions between dashed separator lines.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Managers.Console;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.Gameplay;
using UnityEngine;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("sets")]
    [AccessLevel(AccessGroup.Admin)]
    public class Settings : SubModuleBase
    {
        [Executable]
        [Help("Show all supported resolutions")]
        public string Resolutions()
        {
            this.screen.AddLine("----------------------------------------------");
            foreach (var res in Screen.resolutions)
            {
                // Each mode prints as width x height followed by the refresh rate, for example
                // 1920x1080 (60).
                this.screen.AddLine($"{res.width}x{res.height} ({res.refreshRate})");
            }
            this.screen.AddLine("----------------------------------------------");
            return string.Empty;
        }
    }
}
