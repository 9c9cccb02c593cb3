using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Input;
using BRINOLIO.Managers;
using BRINOLIO.UI.Character.Chooser;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules a battle rests on, each in a local battle on the multiplayer map (started with no
    /// start countdown) against the Easy AI, played with the player's clicks.
    /// </summary>
    [Collection(GameHarness.Collection)]
    public class BattleRulesTests
    {
        static Battle StartBattle(float timeScale)
        {
            var parameters = BattleRun.LocalMatch(1001, AIComplexity.Easy);
            parameters.withoutGameplayTimeout = true;
            var battle = BattleRun.Start(parameters);
            battle.SetTimeScale(ModuleBase.ModuleGroup.Gameplay, timeScale);
            return battle;
        }

        /// <summary>Selects the player's point and right-clicks the target with the HUD's army percent set.</summary>
        static void Send(Battle battle, PointInfo from, PointInfo to, float percent)
        {
            battle.GetRoot().hudScreen.SetPercent(percent);
            Assert.Equal(percent, battle.input.GetPercent());
            BattleRun.Click(battle, from, PointerEventData.InputButton.Left);
            BattleRun.Click(battle, to, PointerEventData.InputButton.Right);
        }

        /// <summary>
        /// Units that reach a point of another owner fight its units one for one: a wave smaller
        /// than the neutral house's garrison leaves it neutral with fewer units, a wave larger than
        /// what is left takes it, and the house then holds the survivors for its new owner.
        /// </summary>
        [Fact]
        public void APointChangesOwnerOnlyWhenTheAttackersOutnumberItsUnits()
        {
            using var session = ClientSession.Boot();
            var battle = StartBattle(3f);
            var me = battle.players.me;
            var home = BattleRun.PointsOf(battle, me).Single();
            var target = BattleRun.NearestOther(battle, home, me);
            var neutral = target.GetOwner();
            Assert.True(neutral.info.isNeutral);

            Send(battle, home, target, 0.25f);
            var wave = battle.units.groups.Single(g => g.owner == me);
            Assert.InRange(wave.needCount, 1, target.GetValue() - 1);
            Assert.True(BattleRun.RunUntil(() => !battle.units.groups.Any(g => g.owner == me), 15), "the first wave never arrived");
            Assert.Same(neutral, target.GetOwner());
            var left = target.GetValue();
            Assert.True(left < target.GetMaxValue(), "the garrison did not lose units: " + left);

            Send(battle, home, target, 1f);
            var second = battle.units.groups.Single(g => g.owner == me).needCount;
            Assert.True(second > left, second + " against " + left);
            Assert.True(BattleRun.RunUntil(() => target.GetOwner() == me, 15), "the second wave did not take the house");
            Assert.InRange(target.GetValue(), 1, second);
        }

        /// <summary>
        /// With Ctrl held and nothing selected, a rectangle dragged over the player's home
        /// selects it.
        /// </summary>
        [Fact]
        public void ACtrlRectangleOverHomeSelectsItWhenNothingIsSelected()
        {
            using var session = ClientSession.Boot();
            var battle = StartBattle(1f);
            var home = BattleRun.PointsOf(battle, battle.players.me).Single();
            battle.input.ClearSelectedPoints();
            Assert.Empty(battle.input.selectedPoints);

            var at = BattleRun.ScreenOf(battle, home);
            var corner = new Vector2(160f, 160f);
            Input.SetKey(KeyCode.LeftControl, true);
            try
            {
                BattleRun.Mouse(MouseInputModule.MouseEventData.MouseEventType.BeginDrag, PointerEventData.InputButton.Left, at - corner);
                BattleRun.Mouse(MouseInputModule.MouseEventData.MouseEventType.Drag, PointerEventData.InputButton.Left, at + corner);
                BattleRun.Mouse(MouseInputModule.MouseEventData.MouseEventType.EndDrag, PointerEventData.InputButton.Left, at + corner);
            }
            finally
            {
                Input.SetKey(KeyCode.LeftControl, false);
            }
            Assert.Contains(home.viewController, battle.input.selectedPoints);
        }

        /// <summary>
        /// A house produces units only while it holds fewer than its limit (HouseModule.CanIncreaseCount):
        /// the player's full home does not grow, and after sending its units away it grows back
        /// to the limit, passing it by less than a unit (the last tick's share), and stops there.
        /// </summary>
        [Fact]
        public void AHouseProducesUnitsUpToItsLimitOnly()
        {
            using var session = ClientSession.Boot();
            var battle = StartBattle(12f);
            var me = battle.players.me;
            var home = BattleRun.PointsOf(battle, me).Single();
            var max = home.GetMaxValue();
            var full = home.GetValue();
            Assert.True(full >= max, "the home starts below its limit: " + full);
            BattleRun.RunUntil(() => false, 0.5);
            Assert.Equal(full, home.GetValue());

            Send(battle, home, BattleRun.NearestOther(battle, home, me), 1f);
            Assert.True(BattleRun.RunUntil(() => home.GetValue() < max / 2f, 5), "the units did not leave home: " + home.GetValue());
            var low = home.GetValue();
            Assert.True(BattleRun.RunUntil(() => home.GetValue() >= max, 20), "home did not grow back from " + low + ": " + home.GetValue());
            var reached = home.GetValue();
            Assert.InRange(reached, max, max + 1f);
            BattleRun.RunUntil(() => false, 0.5);
            Assert.Equal(reached, home.GetValue());
        }

        /// <summary>
        /// The hero's special skill used from the HUD as a desktop player uses it: the pointer comes
        /// over its button (the mouse input module then takes the play for keyboard and mouse; on
        /// touch a skill is dragged, not clicked), the button is clicked, then a left click on the
        /// player's home casts it there: the home is shielded and burns its units.
        /// </summary>
        [Fact]
        public void AHudSkillButtonClickedThenHomeClickedShieldsHome()
        {
            using var session = ClientSession.Boot();
            var battle = StartBattle(1f);
            var me = battle.players.me;
            var home = BattleRun.PointsOf(battle, me).Single();
            var hud = battle.GetRoot().hudScreen;
            var skills = hud.GetHeroSkillsComponent();
            var button = Enumerable.Range(0, skills.Count()).Select(i => skills.GetItem<HeroSkillComponent>(i)).Single(b => b.GetInfo().isSpecial);

            Input.SetMousePosition(RectTransformUtility.WorldToScreenPoint(hud.effectCamera, button.transform.position));
            EngineLoop.Step(GameHarness.Step);
            Assert.True(button.TryClick());
            var full = home.GetValue();
            BattleRun.Click(battle, home, PointerEventData.InputButton.Left);
            Assert.True(home.HasAnyModificator<PointsInvulnerability.Modificator>(), "the home is not shielded");
            Assert.True(BattleRun.RunUntil(() => home.GetValue() <= full - 4, 3), "the home's units did not burn: " + home.GetValue());
        }

        /// <summary>
        /// Battle.SaveState and LoadState (the rollback a real match makes on late packages): after
        /// ticks have moved the battle on, the restored state dumps the same as the saved one (its
        /// hashes of players, skills, points and bullets) and the points hold their saved owners and
        /// units again.
        /// </summary>
        [Fact]
        public void ARestoredStateMatchesTheSavedOne()
        {
            using var session = ClientSession.Boot();
            var battle = StartBattle(3f);
            var me = battle.players.me;
            var home = BattleRun.PointsOf(battle, me).Single();
            Send(battle, home, BattleRun.NearestOther(battle, home, me), 1f);
            BattleRun.RunUntil(() => false, 0.5);

            battle.SaveState();
            var saved = battle.currentState.ToString();
            var points = battle.gameplay.points.Select(p => (p.GetOwner(), p.GetValue())).ToList();
            Assert.True(BattleRun.RunUntil(() => battle.currentState.ToString() != saved, 5), "the state did not change");

            battle.LoadState();
            Assert.Equal(saved, battle.currentState.ToString());
            Assert.Equal(points, battle.gameplay.points.Select(p => (p.GetOwner(), p.GetValue())).ToList());
        }

        /// <summary>
        /// The halo of a unit on a flying route (Unit.AddHalo's fly rects): the races' skins have
        /// no fly sprites, so each effect's unit effect rect stands in, the Rage halo's own and not
        /// the Freeze halo's that comes first in the skin.
        /// </summary>
        [Fact]
        public void AFlyingHaloWithoutFlySpritesIsItsOwnEffect()
        {
            using var session = ClientSession.Boot();
            var battle = StartBattle(1f);
            var info = battle.players.me.GetSkillEffectInfo();
            for (int i = 0; i < info.skillItems.Length; ++i)
            {
                Assert.Empty(info.skillItems[i].flyItems1);
                for (int s = 0; s < info.skillItems[i].items.Length; ++s)
                {
                    Assert.Equal(info.GetRect(i, s), info.GetFlyRect1(i, s));
                    Assert.Equal(info.GetRect(i, s), info.GetFlyRect2(i, s));
                }
            }
        }

        /// <summary>
        /// Battle flags: a campaign map's flags are those of its preferences at the battle's
        /// complexity (none above Easy on the first-start map).
        /// </summary>
        [Fact]
        public void BattleFlagsFollowTheMapAtTheComplexity()
        {
            using var session = ClientSession.Boot();
            var firstStart = BaseManager<MapsManager>.instance.GetMap(FirstStartManager.GetFirstMapId());
            var easy = firstStart.preferences.GetBattleFlags(AIComplexity.Easy);
            Assert.True(easy.ContainsMask(BattleFlags.NoSkills));
            Assert.Equal(BattleFlags.None, firstStart.preferences.GetBattleFlags(AIComplexity.Any));

            var battle = StartBattle(1f);
            Assert.Equal(BaseManager<MapsManager>.instance.GetMap(1001).preferences.GetBattleFlags(AIComplexity.Easy), battle.GetFlags());
        }
    }
}
