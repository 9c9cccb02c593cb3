/*
 * Named color ramp palettes numbered from 0 to 11, grouped by material: fire, water, gem, air,
 * crystal, wood, stone and metal.
 */
namespace SpriteColorFX {
    public enum SpriteColorRampPalettes {

        Fire1 = 0,
        Fire2 = 1,
        Water1 = 2,
        Gem1 = 3,
        Air1 = 4,
        Crystal1 = 5,
        Wood1 = 6,
        Wood2 = 7,
        Stone1 = 8,
        Stone2 = 9,
        Metal1 = 10,
        Metal2 = 11

    } // SpriteColorRampPalettes
}
