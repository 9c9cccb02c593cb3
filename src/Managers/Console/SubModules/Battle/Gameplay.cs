/*
 * Lets an admin inspect and toggle battle flags, hide or show the HUD, end the match as a win or a
 * loss for the local player, and change the gameplay time scale. Win and Lose only forward to
 * Victory and Defeat, so both names run the same path.
 */
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Managers.Console.SubModules.Battle
{
    [Alias("g"), AccessLevel(AccessGroup.Admin)]
    public class Gameplay : SubModuleBattle
    {
        public enum HideShow : byte { Hide, Show }

        [Executable, Help("Prints current flags")]
        public void Flags()
        {
            var gameplay = BRINOLIO.Gameplay.Battle.current;
            var flags = gameplay.GetFlags();

            screen.AddLine(flags.ToString());
        }

        [Executable, Help("Toggles battle flag")]
        public void Flag(BattleFlags flag)
        {
            var gameplay = BRINOLIO.Gameplay.Battle.current;
            var flags = gameplay.GetFlags();

            // When ContainsMask reports the flag absent, OR sets its bits; otherwise XOR clears
            // them. Two calls in a row with the same flag therefore give back the flags you
            // started with.
            if (!flags.ContainsMask(flag))
                flags |= flag;
            else
                flags ^= flag;

            // flags is a local enum value, so the toggle takes effect only when it is passed back
            // through ApplyFlags.
            gameplay.ApplyFlags(flags);
        }

        [Executable, Help("Show/hide HUD")]
        public void Hud(HideShow hideShow)
        {
            switch (hideShow)
            {
                case HideShow.Hide: battle.GetRoot().hudScreen.Hide(); break;
                case HideShow.Show: battle.GetRoot().hudScreen.Show(); break;
            }
        }

        [Executable, Help("End current match with victory")]
        public string Win()
        {
            return this.Victory();
        }

        [Executable, Help("End current match with victory")]
        public string Victory()
        {
            // The enemies of the local player are defeated with Surrender status, and the local
            // player itself stays in the match.
            battle.gameMod.DefeatEnemies(battle.players.me, BRINOLIO.Gameplay.Battle.Results.DefeatStatus.Surrender);
            return string.Empty;
        }

        [Executable, Help("End current match with defeat")]
        public string Lose()
        {
            return this.Defeat();
        }

        [Executable, Help("End current match with defeat")]
        public string Defeat()
        {
            // The local player is first marked defeated and only then made to quit.
            battle.gameMod.ForceDefeat(battle.players.me, BRINOLIO.Gameplay.Battle.Results.DefeatStatus.Surrender);
            battle.players.me.Quit();
            return string.Empty;
        }

        [Executable, Help("Adjust time scale")]
        public string TimeScale(float timeScale)
        {
            // Only the Gameplay module group gets the new time scale.
            battle.SetTimeScale(BRINOLIO.Gameplay.Modules.ModuleBase.ModuleGroup.Gameplay, timeScale);
            return string.Empty;
        }
    }
}
