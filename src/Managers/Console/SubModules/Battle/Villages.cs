/*
 * Debug commands for map points. They show or hide log overlays, change the value, level or owner
 * of the point last selected, and show point indexes. Commands that act on one point read
 * battle.input.GetLastPoint and return a message when nothing is selected. The others loop over
 * battle.gameplay.points. IgnoreReset and IgnoreMeCheck replace players.isMeCheck.
 */
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.UI.Character.Chooser;

namespace BRINOLIO.Managers.Console.SubModules.Battle
{
    [Alias("v"), AccessLevel(AccessGroup.Admin)]
    public class Villages : SubModuleBattle
    {
        [Executable, Help("Resets `me` check to default state")]
        public string IgnoreReset()
        {
            // A null isMeCheck puts the players' "me" check back to its default state.
            battle.players.isMeCheck = null;
            return string.Empty;
        }

        [Executable, Help("Set `me` check to be always `true`")]
        public string IgnoreMeCheck()
        {
            // A lambda that always returns true makes the "me" check pass for any caller.
            battle.players.isMeCheck = (() => true);
            return string.Empty;
        }

        [Executable, Help("Show log values on each point")]
        public string LogOn()
        {
            battle.gameplay.SetLogVisible(true);

            // activeHeroViews can be null, for example when no hero views exist, so the loop is
            // guarded.
            var activeHeroViews = battle.GetRoot().hudScreen.activeHeroViews;
            if (activeHeroViews != null)
            {
                foreach(HeroInfoComponent heroInfoComponent in activeHeroViews)
                {
                    heroInfoComponent.logVisible = true;
                }
            }

            return string.Empty;
        }

        [Executable, Help("Show ai log values on each point")]
        public string AILog()
        {
            // Per point, this turns on both the AI log and the regular log. Unlike LogOn, it
            // neither calls SetLogVisible nor touches the hero views.
            battle.gameplay.points.ForEach(p => { p.viewController.hud.aiLogVisible = true; p.logVisible = true; });
            return string.Empty;
        }

        [Executable, Help("Hide log values on each point")]
        public string LogOff()
        {
            battle.gameplay.SetLogVisible(false);

            var activeHeroViews = battle.GetRoot().hudScreen.activeHeroViews;
            if (activeHeroViews != null)
            {
                foreach (HeroInfoComponent heroInfoComponent in activeHeroViews)
                {
                    heroInfoComponent.logVisible = false;
                }
            }

            return string.Empty;
        }

        [Executable, Help("Show attack log for each unit")]
        public string AttackLogOn()
        {
            foreach (var point in battle.gameplay.points)
            {
                point.baseModule.attackLog = true;
            }

            return string.Empty;
        }

        [Executable, Help("Hide attack log for each unit")]
        public string AttackLogOff()
        {
            foreach (var point in battle.gameplay.points)
            {
                point.baseModule.attackLog = false;
            }

            return string.Empty;
        }

        [Executable, Help("Add value to selected village")]
        public string Add(int value)
        {
            BRINOLIO.Gameplay.Scene.Point point = battle.input.GetLastPoint();

            if (point != null)
            {
                // point.info is cast with as, so the cast gives null instead of throwing when the
                // info is not a PointInfo.
                PointInfo module = point.info as PointInfo;
                // Add goes through InsideWithAdd with the point's current owner, a factor of 1f
                // and ignorePlayerDamage false, so the value changes through the regular add path.
                module.baseModule.InsideWithAdd(module.GetOwner(), value, 1f, null, null, ignorePlayerDamage: false);
            }
            else
            {
                return "Select any point to change it's value";
            }

            return string.Empty;
        }

        [Executable, Help("Subtract value from selected village")]
        public string Sub(int value)
        {
            BRINOLIO.Gameplay.Scene.Point point = battle.input.GetLastPoint();

            if (point != null)
            {
                PointInfo module = point.info as PointInfo;
                // Sub writes the value field directly and skips the InsideWithAdd path that Add
                // uses. For example, value 10 with Sub 3 gives 7, with no clamping in this code.
                module.baseModule.value -= value;
            }
            else
            {
                return "Select any point to change it's value";
            }

            return string.Empty;
        }

        [Executable, Help("Upgrade selected village")]
        public string Upgrade()
        {
            BRINOLIO.Gameplay.Scene.Point point = battle.input.GetLastPoint();

            if (point != null)
            {
                PointInfo module = point.info as PointInfo;
                module.baseModule.IncreaseLevel();
            }
            else
            {
                return "Select any point to change it's value";
            }

            return string.Empty;
        }

        [Executable, Help("Downgrade selected village")]
        public string Downgrade()
        {
            BRINOLIO.Gameplay.Scene.Point point = battle.input.GetLastPoint();

            if (point != null)
            {
                PointInfo module = point.info as PointInfo;
                module.baseModule.DecreaseLevel();
            }
            else
            {
                return "Select any point to change it's value";
            }

            return string.Empty;
        }

        [Executable, Help("Set level of selected village")]
        public string SetLevel(int value)
        {
            BRINOLIO.Gameplay.Scene.Point point = battle.input.GetLastPoint();

            if (point != null)
            {
                PointInfo module = point.info as PointInfo;
                // The level is passed on unchanged; any range handling is up to SetLevel.
                module.baseModule.SetLevel(value);
            }
            else
            {
                return "Select any point to change it's value";
            }

            return string.Empty;
        }

        [Executable, Help("Changes points owner")]
        public string Owner(PlayerType fromPlayer, RaceInfo.PlayerColor toPlayer)
        {
            var fromPlayers = GetPlayers(fromPlayer);
            var toPlayerObject = GetPlayer(toPlayer);

            if (toPlayerObject != null)
            {
                // Every point whose current owner is one of the selected players is caught by the
                // target player.
                foreach (var point in battle.gameplay.points)
                {
                    if (fromPlayers.Contains(point.GetOwner()))
                        point.baseModule.Catch(toPlayerObject);
                }
            }
            else
            {
                return "Player `" + toPlayer + "` not found";
            }

            return string.Empty;
        }

        [Executable, Help("Changes selected point owner")]
        public string Owner(RaceInfo.PlayerColor toPlayer)
        {

            // The selection is checked before the target color is looked up, so the "select a
            // point" message takes priority.
            BRINOLIO.Gameplay.Scene.Point point = battle.input.GetLastPoint();

            if (point != null)
            {
                var toPlayerObject = GetPlayer(toPlayer);

                if (toPlayerObject != null)
                {
                    PointInfo module = point.info as PointInfo;
                    module.baseModule.Catch(toPlayerObject);
                }
                else
                {
                    return "Player `" + toPlayer + "` not found";
                }
            }
            else
            {
                return "Select any point to change it's owner";
            }

            return string.Empty;
        }

        [Executable, Help("Show point indexes")]
        public string Idx()
        {
            // Called without an argument, Idx shows the indexes.
            return this.Idx(true);
        }

        [Executable, Help("Show/hide point indexes")]
        public string Idx(bool show)
        {
            var points = battle.gameplay.points;
            for (int i = 0; i < points.Count; i++) 
            {
                var point = points[i];
                // Turns the debug index on or off in each point's HUD, one point at a time.
                point.viewController.hud.SetDebugIndexEnabled(show);
            }

            return string.Empty;
        }
    }
}
