/*
 * Counts down a cooldown kept in the gameplay control's shared values and calls Defeat with all
 * players once it reaches zero. Meanwhile the HUD shows the whole seconds left. The cooldown is
 * set lazily from the map, based on AI complexity and on whether the battle is multiplayer or
 * emulated.
 */
using BRINOLIO.UI.Gameplay.HUD;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;

namespace BRINOLIO.Gameplay.Modules.Mods.Impl
{
	public class TimeMod : ModBase
	{

		private bool isInited;
		private int secondsToEnd;
		
		public TimeMod(IGameplayControl gameplayControl, Battle battle) : base(gameplayControl, battle) {
		}

		public override ModType modType {
			get {
				return ModType.TimeMod;
			}
		}

		public float cooldown {
			get {
				return gameplayControl.values.cooldown;
			}
			set {
				gameplayControl.values.cooldown = value;
			}
		}

		public override void Start() {
			this.InitCooldown();
		}

		public override bool TestPlayer(Player player) {
			// TestPlayer passes for every player while time remains.
			return cooldown > 0f;
		}
				
		public bool InitCooldown() {
			// Only the first successful call sets the cooldown. With no map it returns false, and
			// the tick does nothing.
			if( this.isInited) 
				return true;

			var map = this.battle.map;
			if( map == null)
				return false;
			
			bool battleWithPlayers = this.battle.parameters.common.isMultiplayer;
			bool emulator = this.battle.matchingParameters.emulator;
			AIComplexity aiComplexity = this.battle.matchingParameters.GetAIComplexity();
			this.cooldown = map.timeMod.GetCooldown( aiComplexity, battleWithPlayers | emulator);
			isInited = true;
			return isInited;
		}
		
		public override void AdvanceTick(float deltaTime) {

			base.AdvanceTick(deltaTime);

			this.UpdateCooldown( deltaTime);
		}

		void UpdateCooldown( float deltaTime) {
			if( !this.InitCooldown()) return;

			this.cooldown -= deltaTime;

			if( this.cooldown > 0f)
				return;

			// Once zero is reached, Defeat is called again on every later tick, since the cooldown
			// keeps falling.
			CheckLosers();
		}

	    private void CheckLosers()
	    {
		    Player[] players = this.battle.players.players;
		    gameplayControl.Defeat( players);
	    }

	    public override void Update(float deltaTime) {

			base.Update(deltaTime);

			// The cast keeps whole seconds, so 12.7 shows as 12, and the HUD is updated only when
			// that number changes.
			int realTimeToEndGame = (int) cooldown;
			if(secondsToEnd == realTimeToEndGame)
				return;

			secondsToEnd = realTimeToEndGame;

			HUDScreen ui = battle.GetRoot().hudScreen;
			ui.SetTimeToEndGame( realTimeToEndGame);

		}

	}
}
