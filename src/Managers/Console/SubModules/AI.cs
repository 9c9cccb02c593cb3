/*
 * Console commands for bots, admin only: turn bot skills on or off, enable or disable every bot
 * through one shared static flag, save a debut for a player color under a name, and toggle debut
 * writing. Stop and Go are shortcuts for Enable, and each command returns an empty string, so any
 * output reaches the screen through callbacks.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.AI;
using System;

namespace BRINOLIO.Managers.Console.SubModules
{
    [AccessLevel(AccessGroup.Admin)]
    public class AI : SubModuleBase
    {
        public enum Switcher
        {
            On,
            Off
        }

        [Executable, Help("Set on/off to enable/disable skills for bots")]
        public string Skills(Switcher switcher)
        {
            // Only Switcher.On maps to true; Off gives false.
            bool enable = switcher == Switcher.On;
            AIManager.instance.EnableSkillsUsing(enable);
            return string.Empty;
        }

        [Executable, Help("Disable all the bots")]
        public string Stop()
        {
            return Enable(false);
        }

        [Executable, Help("Enable all the bots")]
        public string Go()
        {
            return Enable(true);
        }

        [Executable, Help("Set all the bots enabled/disabled")]
        public string Enable(bool enabled)
        {
            // The flag is stored inverted, so Enable(true) clears the disabled flag and
            // Enable(false) sets it.
            AIBase.isAllBotsDisabled = !enabled;
            return string.Empty;
        }

        [Executable, Help("Save bot debut")]
        public string SaveDebut(RaceInfo.PlayerColor color, string name)
        {
            // The result is reported from the callback rather than the return value: a null or
            // empty filename means the save failed, and the requested name is echoed instead.
            BRINOLIO.Gameplay.Modules.AI.DebutPlayer.SaveDebut(color, name, (filename) =>
            {
                if (string.IsNullOrEmpty(filename) == false)
                {
                    this.screen.AddLine(string.Format("Debut with name {0} has been saved", filename));
                }
                else
                {
                    this.screen.AddLine(string.Format("Can't save debut {0}", name));
                }
            });

            return string.Empty;
        }

        [Executable, Help("Enable debut writing")]
        public string StartDebutWriting()
        {
            DebutPlayer.writeDebut = true;
            return string.Empty;
        }

        [Executable, Help("disable debut writing")]
        public string StopDebutWriting()
        {
            DebutPlayer.writeDebut = false;
            return string.Empty;
        }
    }
}
