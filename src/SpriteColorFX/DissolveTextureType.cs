/*
 * Built-in dissolve pattern textures numbered from 0 to 19 in sequence.
 */
namespace SpriteColorFX {
    public enum DissolveTextureType {

        Burn = 0,
        Explosion = 1,
        Grow = 2,
        Horizontal = 3,
        Organic = 4,
        Pixel = 5,
        Plasma = 6,
        Sphere = 7,
        Vertical = 8,
        Radial = 9,
        Radial5 = 10,
        RaysCenter = 11,
        RaysCorner = 12,
        Spiral = 13,
        SpiralFast1 = 14,
        SpiralFast2 = 15,
        SpiralFract = 16,
        Squares = 17,
        Waves = 18,
        WavesVertical = 19,
        /// <summary>
        /// Custom is 99, not 20, so the values are not contiguous and a check for built-ins cannot
        /// rely on the count of members.
        /// </summary>
        Custom = 99,
    } // DissolveTextureType

}
