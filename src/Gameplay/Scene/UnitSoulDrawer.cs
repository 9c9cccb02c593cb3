/*
 * Draws flying souls with particle systems instead of individual objects. For each player and each
 * EffectType with a database source, it spawns one system per orientation slot, each textured with
 * that player's soul sprite for the slot index. Emit starts one particle at launch in the system
 * facing the flight direction. UpdateSouls then overwrites live particle positions each call with
 * the souls' currentPosition, so the systems supply only look and lifetime. Unload recycles every
 * spawned system.
 */
using System.Linq;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.UI.Gameplay;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;
using UnityEngine.Extensions;

namespace BRINOLIO.Gameplay.Scene {
    
    public class UnitSoulDrawer {

        public enum EffectType {
            None,
            ElectroShock
        }

        /// <summary>
        /// One scratch buffer, sized from the flying-soul source's maxParticles, is reused for
        /// every system in UpdateSouls.
        /// </summary>
        private readonly ParticleSystem.Particle[] souls;
        private readonly float unitSize;

        private readonly SimpleDictionary<Player, SimpleDictionary<EffectType, ParticleSystemOrientation>>
            soulsData = new SimpleDictionary<Player, SimpleDictionary<EffectType, ParticleSystemOrientation>>();

        public UnitSoulDrawer(GameplayComponent root) {
            
            var players = Battle.current.players.allPlayers;

            var types = new SimpleDictionary<EffectType, ParticleSystem>();
            var ps = DatabaseManager.GetSource<ParticleSystem>(db => db.flyingSoulsSource);
            var psElectroShock = DatabaseManager.GetSource<ParticleSystem>(db => db.electroShockSoulsSource);
            types[EffectType.None] = ps;
            types[EffectType.ElectroShock] = psElectroShock;
            this.souls = new ParticleSystem.Particle[ps.main.maxParticles];

            for (var j = 0; j < types.Count; ++j) {
                
                var pair = types.GetAt(j);
                // An effect type whose source is missing gets no systems at all.
                if (pair.Value == null) continue;
                
                for (var i = 0; i < players.Length; ++i) {

                    var player = players[i];
                    var color = player.race.colors.FirstOrDefault(x => x.playerColor == player.info.color);
                    // Players without a race color matching their chosen color get no systems, so
                    // Emit does nothing for their souls.
                    if (color == null) continue;
                    

                    var type = new ParticleSystemOrientation();
                    for (int k = 0; k < type.ps.Length; ++k) {
                        
                        var p = pair.Value.Spawn();
                        // Stopped so the system shows only particles emitted manually through
                        // Emit.
                        p.Stop(true);
                        p.SetParent(root, true, true);

                        var r = p.GetComponent<Renderer>();
                        if (r == null) continue;
                        
                        // The sprite index k matches the orientation slot this system fills.
                        r.material.mainTexture = (Texture)color.GetSoul(player.heroInfo, player.skinIndex, k).texture;
                            
                        type.ps[k] = p;
                        
                    }

                    // The per-player dictionary is reused across effect types, so each type adds
                    // to the same entry.
                    if (this.soulsData.TryGetValue(player, out var _dic) == false) {
                        _dic = new SimpleDictionary<EffectType, ParticleSystemOrientation>();
                    }

                    _dic[pair.Key] = type;

                    this.soulsData[player] = _dic;

                }
                
            }

            this.unitSize = Battle.current.parameters.units.unitSize;

        }

        public void Unload() {

            for (int i = 0; i < this.soulsData.Count; ++i) {
                
                var dataByPlayer = this.soulsData.GetValueAt(i);
                for (int j = 0; j < dataByPlayer.Count; ++j) {
                    
                    var data = dataByPlayer.GetValueAt(j);
                    for (int k = 0; k < data.ps.Length; ++k) {
                        data.ps[k].Recycle();
                    }
                    
                }
                
            }

        }

        public void Emit(UnitSoul soulInfo, EffectType effectType = EffectType.None) {

            var player = soulInfo.unitOwner;
            if (this.soulsData.TryGetValue(player, out var _dic) == false) return;
            if (_dic.TryGetValue(effectType, out var data) == false) return;
            
            // Right when the target lies strictly to the right of the source; equal x falls back
            // to Left.
            var state = (soulInfo.targetPosition.x - soulInfo.sourcePosition.x) > 0f ? ParticleSystemOrientation.Orientation.Right : ParticleSystemOrientation.Orientation.Left;
            var s = data.ps[(int)state];
            // Zero velocity, because UpdateSouls sets the positions. A lifetime of flyDuration
            // makes the particle expire as the flight ends.
            s.Emit(new ParticleSystem.EmitParams() {
                position = soulInfo.sourcePosition,
                velocity = Vector3.zero,
                startSize = this.unitSize,
                startLifetime = soulInfo.flyDuration,
                startColor = Color.white,
            }, 1);

        }

        public void UpdateSouls(System.Collections.Generic.List<UnitSoul> unitSouls) {

            for (int i = 0; i < this.soulsData.Count; ++i) {
                var player = this.soulsData.GetKeyAt(i);
                var data = this.soulsData.GetValueAt(i);
                for (var j = 0; j < data.Count; ++j) {
                    var direction = data.GetValueAt(j);
                    for (var k = 0; k < direction.ps.Length; ++k) {
                        var state = direction.ps[k];
                        
                        // The live particle count caps how many soul positions are written into
                        // this system.
                        var count = state.GetParticles(this.souls);
                        var max = 0;
                        // Matching souls fill particles in list order. Souls are not filtered by
                        // EffectType. Example: 3 live particles and 5 matching souls write only
                        // the first 3; 2 matching souls with 3 particles trims the system to 2.
                        for (int m = 0; m < unitSouls.Count && max < count; ++m) {

                            var unitSoul = unitSouls[m];
                            if (unitSoul.unitOwner != player) continue;

                            var orientation = (unitSoul.targetPosition.x - unitSoul.sourcePosition.x) > 0f ? ParticleSystemOrientation.Orientation.Right : ParticleSystemOrientation.Orientation.Left;
                            if ((int)orientation != k) continue;

                            this.souls[max++].position = unitSoul.currentPosition;

                        }
                        
                        state.SetParticles(this.souls, max);

                    }
                }

            }

        }

    }
    
}
