/*
 * Plays short soul particle effects where units and buildings die. The first Register call builds
 * a Drawer. The Drawer spawns particle system instances from database sources, one per player and
 * orientation, and sets that player's soul textures on each instance's ghost renderers. Later
 * calls only pick an instance by player, orientation and effect type, and emit one particle at a
 * scaled position. Area souls are keyed by effect type and then player, while building souls are
 * keyed by player alone. OnUnload recycles the spawned instances through the Drawer before
 * clearing the source pools.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.Extensions;
using ME;
using BRINOLIO.Extensions;
using System.Linq;
namespace BRINOLIO.Gameplay.Modules
{
    [System.Serializable]
    public class DeathsModule : ModuleBase
    {
        public float alpha;
        /// <summary>
        /// Null until the first Register call. InitDrawer builds it once and reuses it afterwards.
        /// </summary>
        private Drawer drawer;
        public DeathsModule(Battle battle, BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root)
        {
            Init();
        }
        public override ModuleGroup group { get { return ModuleGroup.Gameplay; } }
        public void Init()
        {
        }
        /// <summary>
        /// Initializes the object drawer for building souls.
        /// If the drawer is not initialized, it creates the necessary effects and colors for each player.
        /// </summary>
        private void InitDrawer()
        {
            // This guard makes InitDrawer safe to call on every Register without spawning a second
            // set of particle systems.
            if (drawer != null)
            {
                return;
            }
            // Area soul sources by effect type: None uses the death source and ElectroShock the
            // electro source. The souls source is kept apart for building souls.
            var effects = new SimpleDictionary<UnitSoulDrawer.EffectType, ParticleSystem>();
            Player[] allPlayers = Battle.current.players.allPlayers;
            ParticleSystem aoeEffect = DatabaseManager.GetSource<ParticleSystem>(db => db.soulsSource);
            ParticleSystem electroEffect = DatabaseManager.GetSource<ParticleSystem>(db => db.electroShockSoulsSource);
            effects[UnitSoulDrawer.EffectType.None] = DatabaseManager.GetSource<ParticleSystem>(db => db.deathSource);
            effects[UnitSoulDrawer.EffectType.ElectroShock] = electroEffect;
            // Each pool is pre-sized to two instances per player, e.g. 8 instances for four
            // players.
            effects[UnitSoulDrawer.EffectType.None].CreatePool(allPlayers.Length * 2);
            electroEffect.CreatePool(allPlayers.Length * 2);
            aoeEffect.CreatePool(allPlayers.Length * 2);
            // Building soul instances per player, filled by the second player loop below.
            var deathColors = new System.Collections.Generic.Dictionary<Player, ParticleSystemOrientation>();
            SimpleDictionary<UnitSoulDrawer.EffectType, SimpleDictionary<Player, ParticleSystemOrientation>> areaColors =
                new SimpleDictionary<UnitSoulDrawer.EffectType, SimpleDictionary<Player, ParticleSystemOrientation>>();

            // Builds one player map per effect type. A player whose race has no color entry
            // matching their chosen color gets no entry, so later emits for that player return
            // without drawing.
            for (int i = 0; i < effects.Count; ++i)
            {
                UnitSoulDrawer.EffectType type = effects.GetKeyAt(i);
                ParticleSystem effect = effects.GetValueAt(i);
                SimpleDictionary<Player, ParticleSystemOrientation> temp = new SimpleDictionary<Player, ParticleSystemOrientation>();
                for (int p = 0; p < allPlayers.Length; p++)
                {
                    var player = allPlayers[p];
                    var color = player.race.colors.FirstOrDefault(x => x.playerColor == player.info.color);
                    if (color == null)
                    {
                        continue;
                    }
                    ParticleSystemOrientation pso = new ParticleSystemOrientation();
                    // Spawns one instance per orientation and stores it at that orientation's
                    // index, so Emit can later index ps by the cast Orientation value.
                    for (int i1 = 0; i1 < ParticleSystemOrientation.orientationsCount; i1++)
                    {
                        var destructionPs = effect.Spawn();
                        // Stopped together with its children, so the instance shows nothing until
                        // particles are emitted into it by hand.
                        destructionPs.Stop(true);
                        destructionPs.SetParent(root, true, true);
                        var deathParticleInfo = destructionPs.GetComponent<DeathParticleInfo>();
                        if (deathParticleInfo != null)
                        {
                            for (int k = 0; k < deathParticleInfo.ghostParticles.Length; k++)
                            {
                                var ghost = deathParticleInfo.ghostParticles[k].GetComponent<Renderer>();
                                if (ghost == null)
                                {
                                    continue;
                                }
                                // Renderer.material yields a material owned by this renderer. The
                                // texture set here, chosen by hero, skin and orientation index,
                                // therefore does not carry over to other instances of the same
                                // source.
                                ghost.material.mainTexture = color.GetSoul(player.heroInfo, player.skinIndex, i1).texture;
                            }
                        }
                        pso.ps[i1] = destructionPs;
                    }
                    temp[player] = pso;
                }
                areaColors[type] = temp;
            }
            // Building souls come from the souls source and use two orientations per player.
            // Players without a matching race color are skipped, as in the loop above.
            for (int p = 0; p < allPlayers.Length; p++)
            {
                var player = allPlayers[p];
                var color = player.race.colors.FirstOrDefault(x => x.playerColor == player.info.color);
                if (color == null)
                {
                    continue;
                }
                ParticleSystemOrientation pso = new ParticleSystemOrientation();
                for (int i = 0; i < 2; i++)
                {
                    var destructionPs = aoeEffect.Spawn();
                    destructionPs.Stop(true);
                    destructionPs.SetParent(root, true, true);
                    var deathParticleInfo = destructionPs.GetComponent<DeathParticleInfo>();
                    if (deathParticleInfo != null)
                    {
                        for (int k = 0; k < deathParticleInfo.ghostParticles.Length; k++)
                        {
                            var ghost = deathParticleInfo.ghostParticles[k].GetComponent<Renderer>();
                            if (ghost == null)
                            {
                                continue;
                            }
                            ghost.material.mainTexture = color.GetSoul(player.heroInfo, player.skinIndex, i).texture;
                        }
                    }
                    pso.ps[i] = destructionPs;
                }
                deathColors[player] = pso;
            }
            // Both maps are handed to the Drawer, which recycles their instances and clears them
            // on unload.
            this.drawer = new DeathsModule.Drawer(deathColors, areaColors);
        }


        /// <summary>
        /// Recycles the Drawer's spawned instances first, so they are back with their sources
        /// before the three pools are cleared. It then hands on to the base unload.
        /// </summary>
        public override void OnUnload(System.Action callback)
        {
            if (drawer != null)
            {
                drawer.OnUnload();
            }
            ParticleSystem aoeEffect = DatabaseManager.GetSource<ParticleSystem>(db => db.soulsSource);
            ParticleSystem deathEffect = DatabaseManager.GetSource<ParticleSystem>(db => db.deathSource);
            ParticleSystem electroEffect = DatabaseManager.GetSource<ParticleSystem>(db => db.electroShockSoulsSource);
            aoeEffect.ClearPool();
            deathEffect.ClearPool();
            electroEffect.ClearPool();
            base.OnUnload(callback);
        }
        /// <summary>
        /// Registers a spaceAreaSoul with the specified position, player and direction.
        /// </summary>
        /// <param name="position">The position of the spaceAreaSoul.</param>
        /// <param name="player">The player associated with the spaceAreaSoul.</param>
        /// <param name="direction">The direction of the spaceAreaSoul.</param>
        /// <param name="effectType">The effect type of the spaceAreaSoul.</param>
        public void RegisterSpaceAreaSoul(Vector2 position, Player player, Vector2 direction, UnitSoulDrawer.EffectType effectType = UnitSoulDrawer.EffectType.None)
        {
            InitDrawer();
            // Area souls here use scale 1. The other two Register methods scale by the gameplay
            // scale instead.
            drawer.AddSpaceAreaSoul(position, player, 1f, direction, effectType);
        }

        /// <summary>
        /// Emits an area soul of effect type None at the gameplay scale, with its orientation
        /// picked at random.
        /// </summary>
        public void RegisterWithScale(Vector2 position, Player player)
        {
            InitDrawer();
            drawer.AddSpaceAreaSoul(position, player, root.GetGameplayScale());
        }

        /// <summary>
        /// Registers a building soul with the specified position, player, and direction.
        /// </summary>
        /// <param name="position">The position of the building soul.</param>
        /// <param name="player">The player who owns the building.</param>
        /// <param name="direction">The direction of the building soul.</param>
        public void RegisterBuildingSoul(Vector2 position, Player player, Vector2 direction = default(Vector2))
        {
            InitDrawer();
            drawer.AddBuildingSoul(position, player, root.GetGameplayScale(), direction);
        }
        /// <summary>
        /// Holds the pre-spawned per-player particle systems and emits single particles into them.
        /// It spawns nothing itself.
        /// </summary>
        public class Drawer
        {

            private readonly System.Collections.Generic.Dictionary<Player, ParticleSystemOrientation> buildingSouls;
            private readonly SimpleDictionary<UnitSoulDrawer.EffectType, SimpleDictionary<Player, ParticleSystemOrientation>> areaSouls;

            public Drawer(System.Collections.Generic.Dictionary<Player, ParticleSystemOrientation> buildingSouls, SimpleDictionary<UnitSoulDrawer.EffectType, SimpleDictionary<Player, ParticleSystemOrientation>> areaSouls)
            {
                this.buildingSouls = buildingSouls;
                this.areaSouls = areaSouls;
            }

            public void AddSpaceAreaSoul(Vector2 position, Player player, float scale)
            {
                // GetInt(0, 999) % 2 gives 0 or 1, so the cast picks one of the first two
                // Orientation values at random.
                ParticleSystemOrientation.Orientation randomOrientation = (ParticleSystemOrientation.Orientation)(Random.GetInt(0, 999) % 2);
                this.AddSpaceAreaSoul(position, player, scale, randomOrientation);
            }
            public void AddSpaceAreaSoul(Vector2 position, Player player, float scale, Vector2 direction, UnitSoulDrawer.EffectType effectType = UnitSoulDrawer.EffectType.None)
            {
                // Only the sign of x matters: positive picks Right and negative picks Left.
                // Exactly zero goes to the random overload, which emits with EffectType.None
                // whatever effectType was passed.
                if (direction.x > 0)
                {
                    this.AddSpaceAreaSoul(position, player, scale, ParticleSystemOrientation.Orientation.Right, effectType);
                }
                else if (direction.x < 0)
                {
                    this.AddSpaceAreaSoul(position, player, scale, ParticleSystemOrientation.Orientation.Left, effectType);
                }
                else
                {
                    this.AddSpaceAreaSoul(position, player, scale);
                }
            }
            /// <summary>
            /// Looks up the instance by effect type, then player, then orientation index. If the
            /// effect type or the player has no entry, nothing is emitted.
            /// </summary>
            public void AddSpaceAreaSoul(Vector2 position, Player player, float scale, ParticleSystemOrientation.Orientation orientation, UnitSoulDrawer.EffectType effectType = UnitSoulDrawer.EffectType.None)
            {
                var convertedPosition = GetPosition(position, scale);

                if (!this.areaSouls.TryGetValue(effectType, out var value) || value == null)
                {
                    return;
                }
                if (!value.TryGetValue(player, out var temp))
                {
                    return;
                }

                // Emits exactly one particle at the converted position: at rest, white, with start
                // size 0 and a 1.5-second lifetime.
                temp.ps[(int) orientation].Emit(
                    new ParticleSystem.EmitParams
                    {
                        position = convertedPosition,
                        velocity = Vector3.zero,
                        startSize = 0,
                        startLifetime = 1.5f,
                        startColor = Color.white
                    },
                    1
                );
            }

            public void AddBuildingSoul(Vector2 position, Player player, float scale, Vector2 direction = default(Vector2))
            {
                ParticleSystemOrientation.Orientation randomOrientation;
                // The x sign test uses float.Epsilon as its threshold, so a direction of
                // default(Vector2) lands in the random branch.
                if (direction.x > float.Epsilon)
                {
                    randomOrientation = ParticleSystemOrientation.Orientation.Right;
                }
                else if (direction.x < -float.Epsilon)
                {
                    randomOrientation = ParticleSystemOrientation.Orientation.Left;
                }
                else
                {
                    randomOrientation = (ParticleSystemOrientation.Orientation)(Random.GetInt(0, 999) % 2);
                }
                this.AddBuildingSoul(position, player, scale, randomOrientation);
            }
            public void AddBuildingSoul(Vector2 position, Player player, float scale, ParticleSystemOrientation.Orientation orientation)
            {
                var convertedPosition = GetPosition(position, scale);

                // A player with no building soul entry, such as one skipped for lack of a race
                // color, gets no particle.
                if (!this.buildingSouls.TryGetValue(player, out var temp))
                {
                    return;
                }
                
                // Emits one particle tinted with the player's death color. Its 0.5-second lifetime
                // is shorter than the 1.5 seconds of area souls.
                temp.ps[(int) orientation].Emit(
                    new ParticleSystem.EmitParams
                    {
                        position = convertedPosition,
                        velocity = Vector3.zero,
                        startSize = 0,
                        startLifetime = 0.5f,
                        startColor = player.GetDeathColor()
                    },
                    1
                );
            }

            /// <summary>
            /// Scales x and y and also copies the scaled y into z. For example, (2, 3) at scale 0.5
            /// gives (1, 1.5, 1.5).
            /// </summary>
            private Vector3 GetPosition(Vector2 position, float scale)
            {
                return new Vector3(position.x * scale, position.y * scale, position.y * scale);
            }
            /// <summary>
            /// Recycles every spawned instance, skipping null area entries, then empties both maps.
            /// After this every lookup fails, so the Drawer emits nothing.
            /// </summary>
            public void OnUnload()
            {
                foreach (var item in this.buildingSouls)
                {
                    foreach (var ps in item.Value.ps)
                    {
                        ps.Recycle();
                    }
                }
                for (int i = 0; i < this.areaSouls.Count; i++)
                {
                    var values = this.areaSouls.GetValueAt(i);
                    for (int j = 0; j < values.Count; j++)
                    {
                        var value = values.GetValueAt(j);
                        if (value == null)
                        {
                            continue;
                        }
                        foreach (var ps in value.ps)
                        {
                            if (ps == null)
                            {
                                continue;
                            }
                            ps.Recycle();
                        }
                    }
                }
                buildingSouls.Clear();
                areaSouls.Clear();
            }
        }



    }
}
