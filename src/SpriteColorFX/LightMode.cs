/*
 * Sprite lighting: unlit, or lit using a bump map.
 */
namespace SpriteColorFX {
    public enum LightMode {

        UnLit = 0,
        BumpLit = 1

    } // LightMode

}
