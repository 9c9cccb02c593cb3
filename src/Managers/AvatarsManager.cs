/*
 * Loads avatar and border images, caches each downloaded texture, and packs all cached textures
 * into one shared atlas whose sprites are handed to UI image components. SetImage drives the flow:
 * it loads through the window system's ref-counted loader, stores the texture via SaveIconCache
 * and records the component in updater. Each new cache entry schedules an atlas rebuild that
 * regenerates every sprite in cacheRects and reassigns them to tracked components. Cache and
 * sprite entries share a long key built from the image type and icon id.
 */
namespace BRINOLIO.Managers {
using System.Collections;
using System.Collections.Generic;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using Rewired;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.Plugins.Resources;

public class AvatarsManager : BaseManager<AvatarsManager> {

    public enum Type : byte {

        Image,
        Border

    }

    public Texture2D texture;
    /// <summary>
    /// Loaded textures by key; within this class entries are only added, so the atlas grows with
    /// each distinct icon.
    /// </summary>
    private Dictionary<long, Texture2D> cache = new Dictionary<long, Texture2D>();
    /// <summary>
    /// Sprites cut from the current atlas, cleared and rebuilt in full on each repack.
    /// </summary>
    private Dictionary<long, Sprite> cacheRects = new Dictionary<long, Sprite>();

    public static void SetImage(IImageComponent image, Type type, int iconId) {

        AvatarsManager.SetImage(image, "http://cdn.example/avatars/{0}.png", type, iconId);

    }

    public static void SetImage(IImageComponent image, string serverPathMask, Type type, int iconId) {

        // Id 0 is loaded and cached as icon 1; GetIcon and SaveIconCache apply the same mapping.
        if (iconId == 0) {

            iconId = 1;

        }
        
        var icon = AvatarsManager.GetIcon(serverPathMask, type, iconId);
        WindowSystemResources.LoadRefCounter<Texture2D>(image, icon, (data) => {
            
            AvatarsManager.SaveIconCache(type, iconId, data);

            // Each image component is tracked once, with the key it last asked for; a later call
            // for the same component replaces that key, and the atlas rebuild reapplies the
            // tracked key.
            if (AvatarsManager.instance.updater.ContainsKey(image) == true) {

                AvatarsManager.instance.updater.RemoveAll(x => x.Key == image);

            }

            var key = AvatarsManager.GetKey(type, iconId);
            AvatarsManager.instance.updater.Add(image, key);

            // For an icon cached for the first time the atlas has not been repacked yet, so this
            // lookup can return null; the deferred rebuild then assigns the real sprite to the
            // tracked component.
            image.SetImage(AvatarsManager.GetSprite(type, iconId));

        }, () => {
            
            Debug.LogWarning(string.Format("Failed to load image: {0}, {1}", type, iconId));
            
        }, true);
        
    }

    public static Sprite GetSprite(Type type, int iconId) {

        var key = AvatarsManager.GetKey(type, iconId);
        return AvatarsManager.GetSprite(key);

    }

    public static Sprite GetSprite(long key) {

        Sprite texture;
        if (AvatarsManager.instance.cacheRects.TryGetValue(key, out texture) == true) {

            return texture;

        }

        return null;

    }

    public static ResourceAuto GetIcon(string serverPathMask, Type type, int iconId) {

        if (iconId == 0) {

            iconId = 1;

        }
        
        // The folder comes from the enum name, e.g. Type.Border gives "Avatars/Borders", with the
        // icon id as the resource name and the mask for the server path.
        return UnityEngine.UI.Windows.Plugins.Resources.Utilities.GetResource(string.Format("Avatars/{0}s", type), iconId.ToString(), "{0}", serverPathMask, null, true);
        
    }
    
    public static void SaveIconCache(Type type, int iconId, Texture2D texture) {

        if (texture == null) return;

        if (iconId == 0) {

            iconId = 1;

        }

        try {

            var key = AvatarsManager.GetKey(type, iconId);
            // Only the first texture for a key is cached, triggers a repack and is written as PNG
            // under the same folder GetIcon reads; later loads of that key change nothing.
            if (AvatarsManager.instance.cache.ContainsKey(key) == false) {

                AvatarsManager.instance.cache.Add(key, texture);
                AvatarsManager.GenerateTexture();

                var bytes = texture.EncodeToPNG();
                UnityEngine.UI.Windows.Plugins.Resources.Utilities.SaveResource(string.Format("Avatars/{0}s", type), iconId.ToString(), bytes);

            }

        } catch (System.Exception ex) {

            // Reached e.g. when PNG encoding fails; the texture is already in cache by then, so it
            // still takes part in the atlas.
            Debug.LogError(string.Format("Texture cache couldn't be save for texture {0}, texture format is {1}, error: {2}", iconId, texture.format, ex.Message));

        }
        
    }

    private static void GenerateTexture() {

        var avatarsManager = AvatarsManager.instance;
        var e = AvatarsManager.GenerateTexture_INTERNAL();
        // Stopping the running rebuild before starting a new one means several icons cached within
        // its waiting frames end in a single pack.
        Coroutines.StopAll(avatarsManager);
        Coroutines.Run(e, avatarsManager);
        
    }

    private static IEnumerator<byte> GenerateTexture_INTERNAL() {
        
        // Three frames of delay before packing give further loads a chance to restart the rebuild.
        yield return 0;

        yield return 0;
        
        yield return 0;

        var textures = ListPool<Texture2D>.Get();
        foreach (var item in AvatarsManager.instance.cache) {

            textures.Add(item.Value);

        }
        
        var atlas = AvatarsManager.instance.texture;
        // Reuses the existing atlas texture when there is one; 2048 is only a starting size, since
        // packing resizes the texture.
        if (atlas == null) atlas = new Texture2D(2048, 2048);

        // Padding 1, max size 2048, and the atlas stays readable so it can be repacked. Rects come
        // back normalised 0..1, in the same order as the textures array.
        var rects = atlas.PackTextures(textures.ToArray(), 1, 2048, false);

        int i = 0;
        AvatarsManager.instance.cacheRects.Clear();
        // Enumerates cache a second time in the same order used to build textures, which keeps
        // rects[i] matched to its key.
        foreach (var item in AvatarsManager.instance.cache) {

            // PackTextures resizes the atlas, so the normalised rect is scaled by the atlas size
            // after packing; e.g. x 0.5 on a 1024-wide atlas is pixel 512.
            var rect = new Rect(
                rects[i].x * (float)atlas.width,
                rects[i].y * (float)atlas.height,
                rects[i].width * (float)atlas.width,
                rects[i].height * (float)atlas.height);

            var rectSprite = Sprite.Create(atlas, rect, Vector2.one * 0.5f);
            AvatarsManager.instance.cacheRects.Add(item.Key, rectSprite);
            ++i;

        }

        AvatarsManager.instance.texture = atlas;

        ListPool<Texture2D>.Release(textures);

        // Reapplies sprites to every tracked component, skipping destroyed ones, which are dropped
        // afterwards.
        foreach (var item in AvatarsManager.instance.updater) {

            IImageComponent obj = item.Key;
            if (obj == null) continue;

            var sprite = AvatarsManager.GetSprite(item.Value);
            obj.SetImage(sprite);

        }

        // Remove unused trackers
        AvatarsManager.instance.updater.RemoveAll(x => x.Key == null);

    }

    private ME.SimpleDictionary<UnityEngine.UI.Windows.Components.IImageComponent, long> updater = new ME.SimpleDictionary<IImageComponent, long>(4, null);
    private static long GetKey(Type type, int iconId) {

        // The type goes in the upper 32 bits and the icon id's lower 32 bits sit below it; e.g.
        // Border with icon 5 gives 0x100000005.
        return (long)(byte)type << 32 | iconId & 0xFFFFFFFF;

    }

}
}
