/*
 * Collects per-item skin textures and packs them into one shared atlas. AddToTexture records each
 * database item and skin type pair once, GenerateTexture packs every collected texture into a
 * single Texture2D of at most 4096 pixels per side and stores each texture's rectangle on its
 * item, and GetRects reads those rectangles back. Clean destroys the atlas and forgets all items,
 * so items must be added again before the next packing. State lives in the singleton instance plus
 * a static texture cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using static BRINOLIO.SpriteRender.Utilities;
using ME;
using UnityEngine;
using Rect = BRINOLIO.SpriteRender.Utilities.Rect;

namespace BRINOLIO.Managers
{
	public class SkinsManager : BaseManager<SkinsManager>
    {
		public enum Type : int
		{
			UnitSprite = 0,
			UnitDowngrading = 1,
			UnitShadow = 2,
			UnitWeapon = 3,
			UnitEffect = 4,
			UnitFly1 = 5,
			UnitFly2 = 6,
			UnitFlyShadow = 7,
			Building = 8,
			UnitFlyEffect1 = 9,
			UnitFlyEffect2 = 10,
			UnitSkeleton = 11,
			UnitChickenSprite = 12,
			UnitChickenShadow = 13,
			UnitChickenEffect = 14,
		}

		[Serializable]
		public class Item
		{
			public DatabaseItemBase objectInfo;
			public Type type;
			public Texture2D[] textures;
			public Rect[] gameRects;
		}

		/// <summary>
		/// Maps each source texture to the texture used for packing, so a repeated source gives
		/// back the same object. Cleared by Clean and at the end of every GenerateTexture.
		/// </summary>
		static Dictionary<Texture2D, Texture2D> textureFromSpriteCache = new Dictionary<Texture2D, Texture2D>();

		public Texture texture;
		public List<Item> items = new List<Item>();

		public static void Clean()
		{
			//Очищаем кеш скейлов
			textureFromSpriteCache.Clear();
			if (instance.texture != null)
			{
				UnityEngine.Object.Destroy(instance.texture);
				instance.texture = null;
			}
			instance.items.Clear();
		}

		/// <summary>
		/// Downgrading, shadow, effect and weapon textures get 0.5, plain unit sprites get 0.9, and
		/// every other type gets 1.0.
		/// </summary>
		public static float GetScale(Type type)
		{
			switch (type)
			{
				case Type.UnitDowngrading:
				{
					return 0.5f;
				}
				case Type.UnitShadow:
				case Type.UnitEffect:
				{
					return  0.5f;
				}
				case Type.UnitWeapon:
				{
					return 0.5f;
				}
				case Type.UnitSprite:
				{
					return 0.9f; //шкурки scale 0.9
				}
			}
			return 1.0f;
		}

		public static void AddToTexture(DatabaseItemBase info, Type type, Texture2D[] sprites)
		{
			// Each item and type pair is stored at most once; a repeat call for the same pair is
			// ignored, even when it brings different sprites.
			if (!IsLoaded(info, type))
			{
				var item = new Item
				{
					objectInfo = info,
					type = type,
					textures = TexturesFromSprites(sprites, TextureFormat.RGBA32, GetScale(type))
				};
				instance.items.Add(item);
			}
		}

		static bool IsLoaded(DatabaseItemBase info, Type type)
		{
			return instance.items.Any(x => x.type == type && x.objectInfo == info);
		}

		/// <summary>
		/// Returns null when the pair was never added, and also before GenerateTexture has filled
		/// gameRects.
		/// </summary>
		public static Rect[] GetRects(DatabaseItemBase info, Type type)
		{
			foreach (var item in instance.items)
			{
				if (item.type == type && item.objectInfo == info)
				{
					return item.gameRects;
				}
			}
			return null;
		}

		public static void GenerateTexture(Action<Texture> callback)
		{
			var format = TextureFormat.RGBA32;
			var packTexture = new Texture2D(1, 1, format, false, true);


			// Works on the live item list, not a copy.
			var tmpItems = instance.items;

			var textureIdx = new List<int>();
			var sprites = ListPool<Texture2D>.Get();
			for (int i = 0; i < tmpItems.Count; i++)
			{
				var item = tmpItems[i];
				if (item == null)
				{
					Debug.LogWarning("GenerateTexture: item is null");
					continue;
				}
				if (item.textures == null)
				{
					Debug.LogWarning("GenerateTexture: item.textures is null");
					continue;
				}
				for (int j = 0; j < item.textures.Length; j++)
				{
					// Identical textures are packed only once. textureIdx gets one entry per
					// texture slot, in item order, naming that texture's position in sprites:
					// items [t1,t2] and [t2,t3] give sprites [t1,t2,t3] and textureIdx [0,1,1,2].
					var idx = sprites.IndexOf(item.textures[j]);
					if (idx < 0)
					{
						textureIdx.Add(sprites.Count);
						sprites.Add(item.textures[j]);
					}
					else
					{
						textureIdx.Add(idx);
					}
				}
			}

			// Padding is 0 and each side is capped at 4096; the last argument makes the atlas
			// unreadable from script afterwards. The returned rects are in 0 to 1 UV space, one
			// per entry of sprites.
			var rects = packTexture.PackTextures(sprites.ToArray(), 0, 4096, true);
			var width = packTexture.width;
			var height = packTexture.height;
			
			var tmp = 0;
			// Skips exactly the items the first loop skipped, so the tmp counter walks textureIdx
			// in the same order it was filled.
			for (int i = 0; i < tmpItems.Count; i++)
			{
				var item = tmpItems[i];
				if (item == null || item.textures == null)
				{
					continue;
				}
				item.gameRects = new Rect[item.textures.Length];
				for (int j = 0; j < item.textures.Length; j++)
				{
					var idx = textureIdx[tmp++];
					var rt = rects[idx];
					// UV rects are scaled to pixels: a rect at x 0.25 with width 0.5 in a
					// 2048-wide atlas becomes x 512 and width 1024. The Sprite is created only so
					// it can be passed to ConvertToTextureCoords.
					var sp = Sprite.Create(packTexture, new UnityEngine.Rect(rt.x * width, rt.y * height, rt.width * width, rt.height * height), Vector2.one * 0.5f);
					item.gameRects[j] = ConvertToTextureCoords(sp);
				}
				// Source textures are dropped once their rects are set, so a later GenerateTexture
				// skips this item and keeps its rects.
				item.textures = null;
			}
			sprites.Clear();
			//Чистим кеш
			
			textureFromSpriteCache.Clear();
			ListPool<Texture2D>.Release(sprites);
			instance.texture = packTexture;
			Resources.UnloadUnusedAssets();
			callback(packTexture);
		}

		static Texture2D[] TexturesFromSprites(Texture2D[] sprites, TextureFormat format, float scale)
		{
			var textures = new Texture2D[sprites.Length];
			for (int i = 0; i < textures.Length; i++)
			{
				textures[i] = TextureFromSprite(sprites[i], format, scale);
			}
			return textures;
		}

		/// <summary>
		/// Returns the cached entry for a source seen before; otherwise it caches the source itself
		/// and returns it, so format and scale do not change the result.
		/// </summary>
		static Texture2D TextureFromSprite(Texture2D sprite, TextureFormat format, float scale)
		{
			Texture2D tex;
			if (textureFromSpriteCache.TryGetValue(sprite, out tex))
			{
				return tex;
			}
			tex = sprite;
			textureFromSpriteCache.Add(sprite, tex);
			return tex;
		}
	}
}
