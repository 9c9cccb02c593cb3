/*
 * Holds per-effect sprite resources in four groups: unit sprites, two fly sets and optional
 * chicken variants. OnLoad packs each group into a SkinsManager atlas, and the Get*Rect methods
 * map a skill item and sprite index to a rect in the matching atlas. Rect arrays are fetched from
 * SkinsManager on first use and cleared by OnUnload, which OnLoad also calls first so rects from
 * an earlier load are not reused.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using ME;
using BRINOLIO.Managers;

namespace BRINOLIO.Database {
    
    using static SpriteRender.Utilities;
    
    public class SkillEffectInfo : DatabaseItem<SkillEffectInfo> {
        
        /// <summary>
        /// Number of Offset values, three, computed once when the type initialises.
        /// </summary>
        public static readonly int OffsetsCount = System.Enum.GetValues(typeof(Offset)).Length;
        
        public enum EffectType : byte {

            None = 0x0,
            Rage = 0x1,
            SpeedUp = 0x2,
            Plague = 0x3,
            Freeze = 0x4,
            Slowdown = 0x5,
            Exploring = 0x6,
            Despell = 0x7,

        }

        public enum Offset : byte {
            
            Bottom = 0x0,
            Top = 0x1,
            Special = 0x2,
            
        }

        [Serializable]
		public class Item {
			
			/// <summary>
			/// Loaded for every entry; chickenResource is optional, and entries without it are left
			/// out of the chicken atlas.
			/// </summary>
			public ResourceAuto resource;
			public ResourceAuto chickenResource;

		}
        
        [Serializable]
		public class SkillItem {
			
			public EffectType effectType;
			public Offset offset;
			public Item[] items;
			public Item[] flyItems1;
			public Item[] flyItems2;

		}

		public SkillItem[] skillItems;
       
        private Rect[] runtimeSprites;
        private Rect[] runtimeFlySprites1;
        private Rect[] runtimeFlySprites2;
		private Rect[] runtimeChickenSprites;
        
        public void OnLoad(bool loadChicken, Action callback) {
			
            this.OnUnload();

            // Textures are gathered in skill item order, then item order; the Get*Rect methods
            // rely on this order to compute indexes.
            SkinsManager.AddToTexture(this, SkinsManager.Type.UnitEffect, this.skillItems.SelectMany(x => x.items.Select(s => Resources.Load<Texture2D>(s.resource.resourcesPath))).ToArray());
            SkinsManager.AddToTexture(this, SkinsManager.Type.UnitFlyEffect1, this.skillItems.SelectMany(x => x.flyItems1.Select(s => Resources.Load<Texture2D>(s.resource.resourcesPath))).ToArray());
            SkinsManager.AddToTexture(this, SkinsManager.Type.UnitFlyEffect2, this.skillItems.SelectMany(x => x.flyItems2.Select(s => Resources.Load<Texture2D>(s.resource.resourcesPath))).ToArray());
			
			// Null chickenResource entries and loads that return null are dropped, so the chicken
			// atlas is shorter than the unit atlas whenever some items lack a chicken sprite.
			SkinsManager.AddToTexture(this, SkinsManager.Type.UnitChickenEffect, this.skillItems.SelectMany(x => x.items.Select(s =>  s.chickenResource == null? null: Resources.Load<Texture2D>(s.chickenResource.resourcesPath)).Where(s => s != null)).ToArray());
			
			// The callback runs synchronously, since every Resources.Load above is blocking.
			callback();

        }
        
        public void OnUnload() {

            this.runtimeSprites = null;
            
            this.runtimeFlySprites1 = null;
			this.runtimeFlySprites2 = null;
			this.runtimeChickenSprites = null;

        }

		public Rect GetRect(int skillItemIndex, int spriteIndex) {

			// Both null and an empty array count as not cached, so an empty result is requested
			// again on each call.
			if (this.runtimeSprites == null || this.runtimeSprites.Length == 0) {
				
                this.runtimeSprites = SkinsManager.GetRects(this, SkinsManager.Type.UnitEffect);

			}

			// Multiplies by this skill item's own item count, so the index matches packing order
			// only when every skill item has the same count: with 4 items each, skill item 2 and
			// sprite 1 give 2*4+1 = 9.
			return this.runtimeSprites[skillItemIndex * this.skillItems[skillItemIndex].items.Length + spriteIndex];

		}

		/// <summary>
		/// Indexed by counting the preceding items that have a chicken resource, matching the
		/// order in which the chicken atlas was packed.
		/// </summary>
		public Rect GetchickenRect(int skillItemIndex, int spriteIndex) {

			if (this.runtimeChickenSprites == null || this.runtimeChickenSprites.Length == 0) {
				
                this.runtimeChickenSprites = SkinsManager.GetRects(this, SkinsManager.Type.UnitChickenEffect);

			}

			// Example: skill item 0 has two chicken sprites and skill item 1 has one before
			// spriteIndex, so the index is 2 + 1 = 3.
			var index = this.skillItems.Take(skillItemIndex).Sum(x => x.items.Count(s => s.chickenResource != null)) + this.skillItems[skillItemIndex].items.Take(spriteIndex).Count(s => s.chickenResource != null);
			return this.runtimeChickenSprites[index];

		}
        
        public Rect GetFlyRect1(int skillItemIndex, int spriteIndex) {

            var items = this.skillItems[skillItemIndex].flyItems1;
			// When this skill item has no fly sprites, its unit effect rect stands in; that is
			// not cached, so later skill items with fly sprites still read the fly atlas.
			if (items == null || items.Length == 0) {
				
				return this.GetRect(skillItemIndex, spriteIndex);

			}

			if (this.runtimeFlySprites1 == null || this.runtimeFlySprites1.Length == 0) {
                
				this.runtimeFlySprites1 = SkinsManager.GetRects(this, SkinsManager.Type.UnitFlyEffect1);

			}

			// The fly atlas holds only the items that exist, so the index counts the fly items of
			// the preceding skill items, as GetchickenRect does.
			return this.runtimeFlySprites1[this.skillItems.Take(skillItemIndex).Sum(x => x.flyItems1.Length) + spriteIndex];

		}

		/// <summary>
		/// Same fallback and index rule as GetFlyRect1, using flyItems2.
		/// </summary>
		public Rect GetFlyRect2(int skillItemIndex, int spriteIndex) {

            var items = this.skillItems[skillItemIndex].flyItems2;
			if (items == null || items.Length == 0) {
				
				return this.GetRect(skillItemIndex, spriteIndex);

			}

			if (this.runtimeFlySprites2 == null || this.runtimeFlySprites2.Length == 0) {
                
				this.runtimeFlySprites2 = SkinsManager.GetRects(this, SkinsManager.Type.UnitFlyEffect2);

			}

			// Example: with flyItems2 lengths of 2 and 3 before skill item 2, sprite 1 maps to 2 +
			// 3 + 1 = 6.
			return this.runtimeFlySprites2[this.skillItems.Take(skillItemIndex).Sum(x => x.flyItems2.Length) + spriteIndex];

		}

	}
    
}
