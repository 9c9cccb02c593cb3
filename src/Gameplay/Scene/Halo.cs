/*
 * Halo gives PointBlinkBase its blink data from the serialized auras list, each aura supplying a
 * level and a sprite renderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
    [Serializable]
    public class Halo : PointBlinkBase
    {
        [Serializable]
        public class Aura : IBlinkData 
        {
            public int level;
            public SpriteRenderer aura;

            public int GetLevel()
            {
                return level;
            }
            public SpriteRenderer GetSpriteRenderer()
            {
                return aura;
            }
        }

        public List<Aura> auras = new List<Aura>();

        /// <summary>
        /// Built from auras on first read and cached, so auras added or removed after that read are
        /// not reflected.
        /// </summary>
        private List<IBlinkData> _blinks;
        public override List<IBlinkData> blinks
        {
            get
            {
                if (_blinks == null)
                {
                    _blinks = auras.Cast<IBlinkData>().ToList();
                }

                return _blinks;
            }
        }
    }
}
