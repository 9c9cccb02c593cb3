/*
 * Groups a map's environment settings as serializable data: wind, toad, fly bomb, outmap units,
 * skill pairs, auto skills and graveyard rules. Apart from the graveyard's per-color percent
 * lookup and Unload, the types here only carry values. Unload passes the unload on to each skill
 * pair's SkillData after the base module's own unload.
 */
using System;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Database.Map
{
    public class MapEnvironmentModule : MapModuleBase
    {
        [Serializable]
        public class Wind
        {
            /// <summary>
            /// isEnabled switches the feature on or off; each min/max pair defaults with min below
            /// max, for example idle 5 to 10 and force coefficient 40 to 80.
            /// </summary>
            public bool isEnabled;
            public float minIdleDuration = 5f;
            public float maxIdleDuration = 10f;
            public float minBlowDuration = 5f;
            public float maxBlowDuration = 10f;
            public float minWindForceCoeffecient = 40f;
            public float maxWindForceCoeffecient = 80f;
            public BRINOLIO.Managers.AudioManager.State sfxOnActivate;
        }

        [Serializable]
        public class Toad
        {
            public bool isEnabled;
            public float idleSwitchPeriod = 5f;
            public float attackDuration = 0.3f;
            public float postAttackDuration = 0.2f;
            public float explodeDelay;
            /// <summary>
            /// maxUnits is an integer cap defaulting to 30; explodeDelay has no initializer, so it
            /// starts at 0.
            /// </summary>
            public int maxUnits = 30;
            public float explosionDuration = 0.5f;
        }
        
        [Serializable]
        public class FlyBomb
        {
            [Serializable]
            public class RallyPoints
            {
                public Vector2 start;
                public Vector2 end;
            }
            
            public bool isEnabled;
            public FlyBombVisualiser visualiser;
            public float flyVelocity = 300f;
            public float minDropBombPeriod = 1f;
            public float maxDropBombPeriod = 5f;
            /// <summary>
            /// maxBombsByPass defaults to -1 rather than a positive count; gravity defaults to a
            /// negative value, -500.
            /// </summary>
            public int maxBombsByPass = -1;
            public float minIdleDuration = 3f;
            public float maxIdleDuration = 7f;
            public float minDropBombHeight = 170f;
            public float maxDropBombHeight = 230f;
            public float scale = 30f;
            public float gravity = -500f;
            public int health = 15;
            /// <summary>
            /// amplitude and frequency are Vector2 pairs, defaulting to (40, 80) and (0.5, 0.5).
            /// </summary>
            public Vector2 amplitude = new Vector2(40f, 80f);
            public Vector2 frequency = new Vector2(0.5f, 0.5f);
            public SkillData explosionSkill;
            /// <summary>
            /// Each RallyPoints entry is a start and an end Vector2.
            /// </summary>
            public RallyPoints[] rallyPoints;
        }

        [Serializable]
        public class SkillPair
        {
            /// <summary>
            /// Links an AutoSkills spline skill type to its SkillData; Unload later calls OnUnload
            /// on each of these SkillData objects.
            /// </summary>
            public AutoSkills.SkillSpline.SkillType skillType;
            public SkillData skillData;
        }
        
        public Wind wind;
        public Toad toad;
        public FlyBomb flyBomb;
        public OutmapUnits outmapUnits;
        public SkillPair[] skillPairs;
        public AutoSkills autoSkills;
        public Graveyard graveyard;

        [Serializable]
        public class Graveyard
        {
            [Serializable]
            public class Mode 
            {
                /// <summary>
                /// A Mode is one complete set of graveyard rules; the attack percent for each color
                /// defaults to 100.
                /// </summary>
                public int graveyardLimit = 200;
                public int minPoints = 1;
                public int maxPoints = 2;
                public float awaitDuration = 2f;
                public float blinkCount = 3f;

                public float redAttackPercent = 100f;
                public float greenAttackPercent = 100f;
                public float blueAttackPercent = 100f;
                public float orangeAttackPercent = 100f;
                public float neutralAttackPercent = 100f;

                public float GetPercent(RaceInfo.PlayerColor playerColor)
                {
                    // Maps each color to its own field, and any color not listed here falls back
                    // to neutralAttackPercent. Example: Blue returns blueAttackPercent, which is
                    // 100 unless set.
                    switch (playerColor)
                    {
                        case RaceInfo.PlayerColor.Red:
                            return this.redAttackPercent;
                        case RaceInfo.PlayerColor.Green:
                            return this.greenAttackPercent;
                        case RaceInfo.PlayerColor.Blue:
                            return this.blueAttackPercent;
                        case RaceInfo.PlayerColor.Neutral:
                            return this.neutralAttackPercent;
                        case RaceInfo.PlayerColor.Orange:
                            return this.orangeAttackPercent;
                    }

                    return this.neutralAttackPercent;
                }
            }

            /// <summary>
            /// Local and network play use separate Mode instances, both created by field
            /// initializers, so a new Graveyard never holds a null mode.
            /// </summary>
            public Mode localGame = new Mode();
            public Mode networkGame = new Mode();
        }

        /// <summary>
        /// Runs the base Unload first, then OnUnload on every skillPairs entry. skillPairs and each
        /// entry's skillData must be set, since a null there throws NullReferenceException.
        /// </summary>
        public override void Unload()
        {
	        base.Unload();
            
	        for (int i = 0; i < this.skillPairs.Length; ++i)
	        {
		        this.skillPairs[i].skillData.OnUnload();
	        }
        }
        
    }
}
