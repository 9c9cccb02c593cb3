/*
 * Base for modificators that act on players. Activation keeps the Player items from the modifiable
 * set and registers this modificator on each of them, and deactivation unregisters it again.
 * Players are stored both as objects and as index values, and the object list is rebuilt from the
 * indexes through the current battle when it is absent.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
    public abstract class PlayersModificatorBase : ModificatorBase
    {
        private List<Player> _players;

        private List<int> playerIds = new List<int>();

        public List<Player> players
        {
            get
            {
                // A cached list is returned as is; otherwise each stored index is looked up in
                // Battle.current, so a battle must exist when this first runs.
                if (_players != null) return _players;

                _players = new List<Player>();
                for (var i = 0; i < playerIds.Count; i++)
                {
                    var player = Battle.current.players.GetByIndex(this.playerIds[i]);
                    _players.Add(player);
                }
                return _players;
            }
            private set
            {
                // Null becomes an empty list, and the index list is recomputed so both views
                // agree.
                _players = value ?? new List<Player>();
                playerIds = _players.Select(x => x.index).ToList();
            }
        }

        public PlayersModificatorBase(SkillModificatorInfoBase infoBase)
            : base(infoBase) {}

        public override bool OnActivate(IEnumerable<Skills.IModifiable> modifiable)
        {
            // Players are recorded before the base check, so they stay set even when base
            // activation refuses.
            players = modifiable.OfType<Player>().ToList();

            if (!base.OnActivate(modifiable)) return false;
            
            for (int i = 0; i < players.Count; i++)
            {
                players[i].AddModificator(this);
            }

            return true;
        }

        public override bool OnDeactivate()
        {
            for (int i = 0; i < players.Count; i++)
            {
                players[i].RemoveModificator(this);
            }
            return base.OnDeactivate();
        }

        public override ModificatorBase Clone()
        {
            var result = base.Clone() as PlayersModificatorBase;
            if (result == null) return null;

            // A fresh index list keeps the clone from sharing this instance's list.
            result.playerIds = new List<int>(playerIds);

            return result;
        }
    }
}
