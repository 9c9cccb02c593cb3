/*
 * Describes a weapon level and its visual pieces, loading one texture per item into the skin
 * system and returning cached sprite rectangles by index. OnLoad clears the cache and registers
 * the item textures in item order under UnitWeapon, then runs the callback synchronously.
 */
using System.Linq;
using static BRINOLIO.SpriteRender.Utilities;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Utilities;
using Rect = BRINOLIO.SpriteRender.Utilities.Rect;

namespace BRINOLIO.Database
{
    using BRINOLIO.Managers;
    
    [System.Serializable]
    public class WeaponInfo : DatabaseItem<WeaponInfo>
    {
        [Header("Base")]
        public int level;

        [Header("Visual")]
        public Item[] items;
        
        [System.Serializable]
        public class Item
        {
            public ResourceAuto resource;
            public Vector2 offset;
            public bool backward;
        }

        #region Load Assets
        public void OnLoad(System.Action callback)
        {
            this.runtimeSprites = null;
            
            BRINOLIO.Managers.SkinsManager.AddToTexture(this, BRINOLIO.Managers.SkinsManager.Type.UnitWeapon, this.items.Select(x => Resources.Load<Texture2D>(x.resource.resourcesPath)).ToArray());
            
            callback.Invoke();
        }

        public void OnUnload()
        {
            this.runtimeSprites = null;
        }

        #endregion
        
        private Rect[] runtimeSprites;
        /// <summary>
        /// Fetches UnitWeapon rectangles from SkinsManager while the cache is null or empty, then
        /// indexes the cache directly, so index must fall within the returned array.
        /// </summary>
        public Rect GetRect(int index)
        {
            if (this.runtimeSprites == null || this.runtimeSprites.Length == 0)
            {
                this.runtimeSprites = BRINOLIO.Managers.SkinsManager.GetRects(this, BRINOLIO.Managers.SkinsManager.Type.UnitWeapon);
            }

            return this.runtimeSprites[index];
        }
    }
}
